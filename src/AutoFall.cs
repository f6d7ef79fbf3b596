/*
 * Moves the object straight down each frame by 1.005 raised to the number of frames since it was
 * enabled, so fall speed grows exponentially: about 1.65 units per frame after 100 frames.
 */
using UnityEngine;

public class AutoFall : MonoBehaviour
{
    private readonly float gravity = 1.005f;
    private readonly Vector2 vec = new Vector2(0, -1);
    private int mCount;
    private void OnEnable()
    {
        mCount = 0;
    }
    // Update is called once per frame
    void Update()
    {
        mCount++;
        Vector3 pos = transform.position;
        float speed = Mathf.Pow(gravity, mCount);
        transform.position = new Vector3(pos.x + vec.x * speed, pos.y + vec.y * speed, 0);
    }

}
