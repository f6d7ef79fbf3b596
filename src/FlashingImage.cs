/*
 * Pulses the Image's alpha on a sine wave forever, starting from Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 画像を点滅させる
/// </summary>

public class FlashingImage : MonoBehaviour
{
    public float speed;
    Image image;

    private void Start()
    {
        image = GetComponent<Image>();
        StartCoroutine(Flashing()); // 点滅判定を開始
    }

    IEnumerator Flashing()
    {
        while (true)
        {
            // Maps the sine's range of -1 to 1 onto an alpha of 0.5 to 1, so the image never fully
            // vanishes; speed scales how fast it pulses.
            float alfa = ((Mathf.Sin(Time.time * speed) + 1) / 4) + 0.5f;
            image.color = new Color(image.color.r, image.color.g, image.color.b, alfa);
            yield return null;
        }
    }
}
