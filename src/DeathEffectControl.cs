/*
 * Expands a UI Image every frame and, once it passes half size, fades it until nearly transparent,
 * then destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DeathEffectControl : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(this.GenerateEffect());
    }

    private IEnumerator GenerateEffect()
    {
        var image = GetComponent<Image>();
        float alfa = 255;
        float scale = 0;
        // After roughly five frames of pure growth, alpha drops 5 per frame from 255 and the loop
        // ends at 10, about 49 frames later.
        while (alfa > 10)
        {
            scale += 0.1f;
            if (scale > 0.5f)
            {
                alfa -= 5;
            }
            transform.localScale = new Vector3(scale, scale, 0);
            image.color = new Color(1, 1, 1, alfa / 255);
            yield return null;
        }

        Destroy(this.gameObject);
    }
}
