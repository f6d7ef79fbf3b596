/*
 * Fades the attached Image in over several frames, from transparent to full opacity, mirroring
 * FeedIn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FeedOut: MonoBehaviour
{
    public IEnumerator FeedOutCoroutine(float speed)
    {
        // Alpha rises by this much per frame; speed 51 gives 0.2, so alpha reaches 1 in five
        // frames.
        float step = speed / 255f;
        Image image = GetComponent<Image>();
        // 初期化
        image.color = new Color(image.color.r, image.color.g, image.color.b, 0f);
        float alpha = image.color.a;
        while (alpha < 1f)
        {
            alpha = image.color.a + step;
            image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
            yield return null;
        }
        // The last step can overshoot above 1, so alpha is set to exactly 1.
        image.color = new Color(image.color.r, image.color.g, image.color.b, 1f);
    }
}
