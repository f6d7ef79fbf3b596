/*
 * Lets a bullet split when it leaves the play area. After a one-second grace period it checks the
 * bounds from GlobalMethod. Once outside, it fires two new bullets back inward through
 * mGenerateBulletAct with count increased by one, then deactivates itself.
 */
using UnityEngine;

public class BoundBulletControl : MonoBehaviour
{
    public System.Action<Vector3, Vector3, int> mGenerateBulletAct;
    public int count;
    private float minX;
    private float maxX;
    private float minY;
    private float maxY;
    private float startTime;
    /// <summary>
    /// Bounds and the grace period's start are refreshed on each enable, so a reused bullet gets
    /// its own one-second delay.
    /// </summary>
    void OnEnable()
    {
        maxX = GlobalMethod.global.GetMaxRight();
        minX = GlobalMethod.global.GetMaxLeft();
        maxY = GlobalMethod.global.GetMaxTop();
        minY = GlobalMethod.global.GetMaxBottom();
        startTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time - startTime < 1)
        {
            return;
        }

        int actX = 0;
        int actY = 0;
        float posX = this.transform.position.x;
        float posY = this.transform.position.y;
        // The checks are exclusive and X wins: a bullet past a corner reacts only to the side edge
        // that frame.
        if (posX < minX)
        {
            actX = 1;
        }
        else if (maxX < posX)
        {
            actX = -1;
        }
        else if (posY < minY)
        {
            actY = 1;
        }
        else if (maxY < posY)
        {
            actY = -1;
        }

        if (actX != 0)
        {
            // The ternaries order the bounds for Random.Range. For actX = -1, min -0.1 and max
            // -0.9 become Range(-0.9, -0.1), so the new x component always points back inside, as
            // the random y does not flip it.
            float min = 0.1f * actX;
            float max = 0.9f * actX;
            for (int i = 0; i < 2; i++)
            {
                Vector3 dir = new Vector3(Random.Range(min <= max ? min : max, min > max ? min : max), Random.Range(-0.9f, 0.9f));
                mGenerateBulletAct(transform.position, dir.normalized, count + 1);
            }
            this.gameObject.SetActive(false);
        }
        else if (actY != 0)
        {
            float min = 0.1f * actY;
            float max = 0.9f * actY;
            for (int i = 0; i < 2; i++)
            {
                Vector3 dir = new Vector3(Random.Range(-0.9f, 0.9f), Random.Range(min <= max ? min : max, min > max ? min : max));
                mGenerateBulletAct(transform.position, dir.normalized, count + 1);
            }
            this.gameObject.SetActive(false);
        }
    }
}
