/*
 * Slides a tentacle bar along x in local space, holds it two seconds, slides it back to the
 * caller's x and destroys it. MoveTentacles must be run as a coroutine; isReverce picks whether it
 * first moves left to 200 or right to -200.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TentaclesBarControl : MonoBehaviour
{
    public IEnumerator MoveTentacles(Vector3 initPos, bool isReverce)
    {
        var STAY_TIME = 2.0f;
        var END_POS_LEFT = 200;
        var END_POS_RIGHT = -200;
        var MOVE_SPEED = 7;

        if (!isReverce)
        {
            yield return StartCoroutine(MoveToLeft(END_POS_LEFT, MOVE_SPEED));
        }
        else
        {
            yield return StartCoroutine(MoveToRight(END_POS_RIGHT, MOVE_SPEED));
        }

        yield return new WaitForSeconds(STAY_TIME);

        if (!isReverce)
        {
            // The return target is initPos.x, compared against localPosition.
            yield return StartCoroutine(MoveToRight(initPos.x, MOVE_SPEED));
        }
        else
        {
            yield return StartCoroutine(MoveToLeft(initPos.x, MOVE_SPEED));
        }

        // Finally, destroy the Object
        Destroy(this.gameObject);
    }

    private IEnumerator MoveToLeft(float endPosX, int speed)
    {
        var curPos = gameObject.transform.localPosition;
        // Steps 7 units per frame and stops at the first x at or past the end, so it can overshoot
        // by less than one step; if it is already past the end, it does not move.
        while (curPos.x > endPosX)
        {
            curPos = new Vector3(curPos.x - speed, curPos.y, curPos.z);
            gameObject.transform.localPosition = curPos;
            yield return null;
        }
    }

    private IEnumerator MoveToRight(float endPosX, int speed)
    {
        var curPos = gameObject.transform.localPosition;
        // Mirrors MoveToLeft with the same overshoot and no movement when already past the end.
        while (curPos.x < endPosX)
        {
            curPos = new Vector3(curPos.x + speed, curPos.y, curPos.z);
            gameObject.transform.localPosition = curPos;
            yield return null;
        }
    }

}
