/*
 * Moves a pooled player bullet 20 units per frame along the direction given by SetParam, and
 * deactivates it on touching a wall or, after reporting its power as boss damage, the boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainBulletControl : MonoBehaviour
{
    private Vector2 vec;
    private float pow;

    private void OnEnable()
    {
        // Runs again on every reactivation; its first step runs inside OnEnable, before SetParam,
        // so it uses the previous direction (zero for a new bullet).
        StartCoroutine(this.MoveBullet());
    }

    public void SetParam(Vector2 vec, float pow)
    {
        this.vec = vec;
        this.pow = pow;
    }

    public float GetPower()
    {
        return pow;
    }

    private IEnumerator MoveBullet()
    {
        while (true)
        {
            var posX = transform.position.x + (vec.x * 20);
            var posY = transform.position.y + (vec.y * 20);
            transform.position = new Vector3(posX, posY, 0);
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
