using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FeedOut: MonoBehaviour
{
    public IEnumerator FeedOutCoroutine(float speed)
    {
        // Alpha rises by speed/255 each frame; speed 5 reaches opaque in about 51 frames, while
        // zero or negative loops forever.
        float num = speed / 255f;
        Image component = GetComponent<Image>();
        // 初期化
        component.color = new Color(component.color.r, component.color.g, component.color.b, 0f);
        float num2 = component.color.a;
        while (num2 < 1f)
        {
            num2 = component.color.a + num;
            component.color = new Color(component.color.r, component.color.g, component.color.b, num2);
            yield return null;
        }
        // The last step can overshoot past 1, so alpha is pinned to exactly 1.
        component.color = new Color(component.color.r, component.color.g, component.color.b, 1f);
    }
}
