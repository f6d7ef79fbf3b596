/*
 * Bobs the boss image by adding 0.2·sin(0.05·frame) to y every frame. Because the additions
 * accumulate, y swings between its start and about 8 units above it, over roughly 126 frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossImageMove : MonoBehaviour
{
    private const float SPEED = 0.05f;
    private const float VALUE = 0.2f;

    private void Start()
    {
        StartCoroutine(MoveUpDown());
    }
    private IEnumerator MoveUpDown()
    {
        int count = 0;
        while (true)
        {
            Vector3 pos = transform.position;
            transform.position = new Vector3(pos.x, pos.y + Mathf.Sin(count * SPEED) * VALUE, 0);
            count++;
            yield return null;
        }
    }
}
