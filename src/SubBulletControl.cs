/*
 * Moves a pooled sub bullet. In slow mode, or when no boss is found, it flies straight at 10 units
 * per frame; otherwise it steers toward the boss at 5 units per frame, aiming at a point shifted
 * sideways by its homing value. Wall contact deactivates it, and boss contact first applies its
 * power as damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SubBulletControl : MonoBehaviour
{
    private Vector2 vec;
    private float pow;
    private bool isSlow;
    private float homingForce;

    private void OnEnable()
    {
        // Restarts on each reactivation, which also repeats the boss lookup.
        StartCoroutine(this.MoveBullet());
    }

    public void SetParam(Vector2 vec, float pow, bool isSlow, float homingForce)
    {
        this.vec = vec;
        this.pow = pow;
        this.isSlow = isSlow;
        this.homingForce = homingForce;
    }

    public float GetPower()
    {
        return pow;
    }

    private IEnumerator MoveBullet()
    {
        // The boss is found by its instance name when the bullet is enabled; with no boss, the
        // bullet flies straight.
        var boss = GameObject.Find("Boss" + GlobalMethod.global.GetCurrentEnemy() + "(Clone)");
        float posX = 0;
        float posY = 0;
        while (true)
        {
            if (isSlow || boss == null)
            {
                posX = transform.position.x + (vec.x * 10);
                posY = transform.position.y + (vec.y * 10);
                transform.position = new Vector3(posX, posY, 0);
            }
            else
            {
                var bossPos = new Vector2(boss.transform.position.x, boss.transform.position.y);
                var deltaY = bossPos.y - transform.position.y;
                // The aim point shifts sideways by deltaY times homingForce: 100 units below the
                // boss with 0.3, it aims 30 units right of the boss, so the four bullets of a
                // volley curve in on different lines.
                var bossVec = new Vector2(bossPos.x - transform.position.x + (deltaY * homingForce), bossPos.y - transform.position.y);

                // These two lines rebuild bossVec's direction from its angle: for bossVec (1,1),
                // atan2 is 45, angle 135, tan -1, flipped to 1, so vec is (1,1) before
                // normalizing.
                var angle = 90 - Mathf.Rad2Deg * (Mathf.Atan2(bossVec.y, bossVec.x)) * (-1);
                var vec = new Vector2(Mathf.Tan(angle * Mathf.Deg2Rad) * Mathf.Sign(bossVec.y) * (-1), Mathf.Sign(bossVec.y));
                vec.Normalize();
                posX = transform.position.x + (vec.x * 5);
                posY = transform.position.y + (vec.y * 5);

                transform.position = new Vector3(posX, posY, 0);
            }
            yield return null;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        switch (collision.tag)
        {
            case ("Wall"):
                this.gameObject.SetActive(false);
                break;
            case ("Boss"):
                GlobalMethod.global.DamageBoss(pow);
                this.gameObject.SetActive(false);
                break;
        }
    }
}
