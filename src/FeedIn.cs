using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FeedIn : MonoBehaviour
{

    public IEnumerator FeedInCoroutine(float speed)
    {
        // Alpha drops by speed/255 each frame, so speed 5 fades out in about 51 frames; speed zero
        // or negative never ends.
        float num = speed / 255f;
        Image component = GetComponent<Image>();
        component.color = new Color(component.color.r, component.color.g, component.color.b, 1f);
        float num2 = component.color.a;
        while (num2 > 0f)
        {
            num2 = component.color.a - num;
            component.color = new Color(component.color.r, component.color.g, component.color.b, num2);
            yield return null;
        }
        // The last step can overshoot below zero, so alpha is pinned to exactly 0.
        component.color = new Color(component.color.r, component.color.g, component.color.b, 0f);
    }
}
