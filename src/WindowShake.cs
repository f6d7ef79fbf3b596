/*
 * Shakes the StageCanvas/GameCanvas object by moving its local x and y by up to ±shakeValue each
 * frame for shakeTime seconds, then puts it back and removes this component.
 */
using System.Collections;
using UnityEngine;

public class WindowShake : MonoBehaviour
{
    /// <summary>
    /// 地震の管理用コルーチン
    /// </summary>
    /// <param name="shakeValue">揺れ幅</param>
    /// <param name="shakeTime">揺れる時間</param>
    public IEnumerator EarthShake(float shakeValue, float shakeTime)
    {
        GameObject windowObject = GameObject.Find("StageCanvas/GameCanvas");
        if (windowObject == null)
        {
            Debug.LogError("WindowShake EarthShake : windowsObjectがnullです。");
        }
        Vector3 defaultPos = windowObject.transform.localPosition;

        // 終了する時間を制御するための変数
        float startTime = Time.time;

        // This is the same as Time.time < startTime + shakeTime; for example, with shakeTime 0.5
        // starting at 2.0, frames run until 2.5.
        while (Time.time - shakeTime < startTime)
        {
            Vector3 setPos = new Vector3(
                defaultPos.x + Random.Range(-shakeValue, shakeValue),
                defaultPos.y + Random.Range(-shakeValue, shakeValue),
                defaultPos.z
            );

            windowObject.transform.localPosition = setPos;

            yield return null;
        }

        // 初期の位置に戻して終了
        windowObject.transform.localPosition = defaultPos;

        // Only this component is removed; its GameObject stays.
        Destroy(this);
    }
}
