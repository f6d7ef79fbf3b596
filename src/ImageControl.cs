/*
 * Animates a UI Image with four independent coroutines started on each enable: sprite cycling,
 * vertical bobbing, alpha flashing and spinning. Each loop checks its inspector value every step
 * and runs only while that value is non-zero; setting it to zero ends that loop until the object
 * is enabled again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageControl : MonoBehaviour
{
    public List<Sprite> imageList = new List<Sprite>();
    private Image mImage;

    public float switchImageTime;

    public float moveSpeed;
    public float moveValue;

    public float flashSpeed;

    public float rotaSpeed;

    private void OnEnable()
    {
        mImage = gameObject.GetComponent<Image>();
        StartCoroutine(this.SwitchImages());
        StartCoroutine(this.MoveUpDown());
        StartCoroutine(this.Flashing());
        StartCoroutine(this.Rotate());
    }

    private IEnumerator SwitchImages()
    {
        var index = 0;
        while (switchImageTime != 0)
        {
            // The index wraps to 0 after the last sprite; imageList must hold at least one sprite
            // while switchImageTime is non-zero.
            mImage.sprite = this.imageList[index++];
            if (index == this.imageList.Count)
            {
                index = 0;
            }
            yield return new WaitForSeconds(switchImageTime);
        }
    }

    private IEnumerator MoveUpDown()
    {
        var count = 0;
        while (this.moveValue != 0)
        {
            var pos = transform.position;
            // The sine term is added to the current y every frame, so it acts as a per-frame step
            // and the image sways back and forth rather than following a fixed curve.
            transform.position = new Vector3(pos.x, pos.y + Mathf.Sin(count * moveSpeed) * moveValue, 0);
            count++;
            yield return null;
        }
    }

    private IEnumerator Flashing()
    {
        while (this.flashSpeed != 0)
        {
            // Maps sine's -1..1 to alpha 0.5..1, so the image never drops below half opacity.
            var alfa = ((Mathf.Sin(Time.time * this.flashSpeed) + 1) / 4) + 0.5f;
            mImage.color = new Color(this.mImage.color.r, this.mImage.color.g, this.mImage.color.b, alfa);
            yield return null;
        }
    }

    private IEnumerator Rotate()
    {
        while(this.rotaSpeed != 0)
        {
            // Turns rotaSpeed degrees about z per frame, so the spin rate follows the frame rate.
            transform.Rotate(0, 0, 1 * this.rotaSpeed);
            yield return null;
        }
    }
}
