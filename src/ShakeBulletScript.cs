using UnityEngine;

/// <summary>
/// Jitters the bullet by up to 3 units on each axis, every tenth frame.
/// </summary>
public class ShakeBulletScript : MonoBehaviour
{
    private int count = 0;

    // Update is called once per frame
    void Update()
    {
        if (count++ % 10 == 0)
        {
            Vector3 pos = transform.position;
            float x = Random.Range(-1f, 1f);
            float y = Random.Range(-1f, 1f);

            transform.position = new Vector3(pos.x + x * 3, pos.y + y * 3, 0);
        }
    }
}
