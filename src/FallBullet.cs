/*
 * Drops a bullet in local space with an accelerating coroutine. The per-frame fall grows by 0.01
 * until it passes 5, reaching just over 5 after about 500 frames, then stays constant.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FallBullet : MonoBehaviour
{
    // Restarts the fall each time a pooled bullet is reused
    void OnEnable()
    {
        StartCoroutine(Fall());
    }
    private IEnumerator Fall()
    {
        float sumSpeed = 0;
        while (true)
        {
            Vector3 pos = this.transform.localPosition;
            this.transform.localPosition = new Vector3(pos.x, pos.y - sumSpeed, pos.z);
            if (sumSpeed <= 5)
            {
                sumSpeed += 0.01f;
            }
            yield return null;
        }
    }
}
