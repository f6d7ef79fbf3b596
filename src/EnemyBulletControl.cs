using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Boss bullet that moves speed units per frame along vec and returns to its pool once it is far
/// outside the play area.
/// </summary>
public class EnemyBulletControl : MonoBehaviour
{
    // Margin beyond the walls, so BoundBulletControl still sees the bullet cross the edge.
    private const float OUT_OF_RANGE = 100;
    private Vector2 vec;
    private float speed;

    /// <summary>
    /// OnEnable restarts movement for reused bullets; coroutines stop when the object is
    /// deactivated.
    /// </summary>
    private void OnEnable()
    {
        StartCoroutine(this.MoveBullet());
    }

    public void SetParam(Vector2 vec, float speed)
    {
        this.vec = vec;
        this.speed = speed;
    }

    private IEnumerator MoveBullet()
    {
        while (true)
        {
            var posX = transform.position.x + (vec.x * speed);
            var posY = transform.position.y + (vec.y * speed);
            transform.position = new Vector3(posX, posY, 0);
            if (posX < GlobalMethod.global.GetMaxLeft() - OUT_OF_RANGE
                || posX > GlobalMethod.global.GetMaxRight() + OUT_OF_RANGE
                || posY < GlobalMethod.global.GetMaxBottom() - OUT_OF_RANGE
                || posY > GlobalMethod.global.GetMaxTop() + OUT_OF_RANGE)
            {
                this.gameObject.SetActive(false);
            }
            yield return null;
        }
    }
}
