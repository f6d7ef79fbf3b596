/*
 * Moves a destructible block down 1 unit per frame and takes damage from player bullets. When HP
 * reaches zero it hands its position to GenerateBullets and deactivates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlockBulletControl : MonoBehaviour
{

    public System.Action<Vector3> GenerateBullets;
    public float blockHp;
    private readonly float SPEED = 1f;
    private float mHP;
    private Vector2 vec;
    /// <summary>
    /// Resets HP from blockHp and resets the downward direction each time a pooled block is
    /// enabled.
    /// </summary>
    private void OnEnable()
    {
        mHP = blockHp;
        vec = new Vector2(0, -1);
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 pos = transform.position;
        transform.position = new Vector3(pos.x + vec.x * SPEED, pos.y + vec.y * SPEED, 0);
        // The HP check runs after the move, so bullets spawn from the new position;
        // GenerateBullets is invoked here and has to be assigned by whoever spawns the block.
        if (mHP <= 0)
        {
            GenerateBullets(transform.position);
            this.gameObject.SetActive(false);
        }
        // The test uses the position from before this frame's move, and deactivation happens one
        // second later rather than at once.
        if (pos.y < 0)
        {
            StartCoroutine(DestroyObjedtByOutOfRange());
        }
    }
    private IEnumerator DestroyObjedtByOutOfRange()
    {
        yield return new WaitForSeconds(1f);
        this.gameObject.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        switch (collision.tag)
        {
            case "PlayerBullet":
                GameObject g = collision.gameObject;
                MainBulletControl main = g.GetComponent<MainBulletControl>();
                SubBulletControl sub = g.GetComponent<SubBulletControl>();

                // Damage is read from whichever bullet control the hit object carries, and the
                // bullet is deactivated for pooling afterwards.
                if (sub == null)
                {
                    mHP -= main.GetPower();
                }
                else if (main == null)
                {
                    mHP -= sub.GetPower();
                }

                g.SetActive(false);
                break;
        }
    }
}
