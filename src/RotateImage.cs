/*
 * Spins the object's transform around its z axis by a fixed amount every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 画像を回転させる
/// </summary>
public class RotateImage : MonoBehaviour
{
    const float ROTATE_DEG = 1.0f;
    public float speed; //大きいほど回転が早い　負の値で逆回転

    Image image;

    private void Start()
    {
        image = GetComponent<Image>();
        StartCoroutine(Rotate());
    }


    IEnumerator Rotate()
    {
        while (true)
        {
            // The turn is per frame, not per second: speed 2 turns 2 degrees each frame, so the
            // rate follows the frame rate.
            this.transform.Rotate(0, 0, ROTATE_DEG*speed);
            yield return null;
        }
    }
}
