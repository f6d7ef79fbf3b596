/*
 * Fades the attached Image out over several frames, from full opacity to transparent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FeedIn : MonoBehaviour
{

    public IEnumerator FeedInCoroutine(float speed)
    {
        // Alpha drops by this much per frame; speed 5 gives about 0.0196, so the fade takes
        // roughly 51 frames.
        float step = speed / 255f;
        Image image = GetComponent<Image>();
        image.color = new Color(image.color.r, image.color.g, image.color.b, 1f);
        float alpha = image.color.a;
        while (alpha > 0f)
        {
            alpha = image.color.a - step;
            image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
            yield return null;
        }
        // The last step can overshoot below zero, so alpha is set to exactly 0.
        image.color = new Color(image.color.r, image.color.g, image.color.b, 0f);
    }
}
