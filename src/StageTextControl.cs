/*
 * Shows the 1-based stage number and a whole-second timer that starts the first time isPlaying is
 * seen true and keeps counting afterwards, even if play stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StageTextControl : MonoBehaviour
{
    public Text StageText;
    public Text TimeText;

    // Start is called before the first frame update
    void Start()
    {
        StageText.text = (GlobalMethod.global.GetCurrentStage() + 1).ToString();
        this.StartCoroutine(this.TimeTextUpdate());
    }

    private IEnumerator TimeTextUpdate()
    {
        bool isCounter = false;
        TimeText.text = "0";
        float startTime = 0;
        while (true)
        {
            if (!(isCounter) && GlobalMethod.global.isPlaying)
            {
                isCounter = true;
                startTime = Time.time;
            }

            if (isCounter)
            {
                // Floor drops the fraction, e.g. 12.7 s elapsed shows 12.
                var score = Mathf.Floor(Time.time - startTime);
                TimeText.text = score.ToString();
            }
            yield return null;
        }
    }
}
