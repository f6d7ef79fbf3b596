/*
 * Waits on the intro screen until Z is held, then hides this object and starts the game through
 * the global controller; the polling loop ends after that one start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IntroCanvasControl : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(this.InputStartKey());
    }

    private IEnumerator InputStartKey()
    {
        while (true)
        {
            var renshaKey = Input.GetKey(KeyCode.Z);
            if (renshaKey)
            {
                this.gameObject.SetActive(false);
                GlobalMethod.global.GameStart();
                break;
            }
            yield return null;
        }
    }
}
