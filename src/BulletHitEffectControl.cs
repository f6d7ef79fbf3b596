/*
 * Plays a one-shot hit flash on a UI Image: each frame it scales the object up from zero and fades
 * it out by the same fraction, then destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BulletHitEffectControl : MonoBehaviour
{
    private Image image;
    private int count;

    // Start is called before the first frame update
    void Start()
    {
        image = gameObject.GetComponent<Image>();
        count = 0;
        StartCoroutine(this.DoEffect());
    }

    private IEnumerator DoEffect()
    {
        // count runs 0, 10, …, 250, so the effect lasts 26 frames and ends at scale about 0.98.
        while (count < 256)
        {
            var scale = count / 255f;
            transform.localScale = new Vector3(scale, scale, scale);
            image.color = new Color(1, 1, 1, 1 - scale);

            count += 10;
            yield return null;
        }
        Destroy(gameObject);
    }
}
