/*
 * Sets the attached Slider from the stored BGM volume on Awake, then sends the slider value to the
 * BGMControl object every frame, so dragging the slider changes the volume right away.
 */
using UnityEngine;
using UnityEngine.UI;

public class BGMSliderControl : MonoBehaviour
{
    private BGMControl bgmControl;

    /// <summary>
    /// Fileを読んでSliderを初期化するメソッド
    /// </summary>
    private void Awake()
    {
        GetComponent<Slider>().value = GlobalMethod.global.GetBGMVolume();

        // An active object named BGMControl must exist in the scene when this runs.
        bgmControl = GameObject.Find("BGMControl").GetComponent<BGMControl>();

        StartCoroutine(ChangeVolume());
    }

    /// <summary>
    /// BGMの音量を変更するメソッド
    /// </summary>
    private System.Collections.IEnumerator ChangeVolume()
    {
        while (true)
        {
            bgmControl.OnChangeVolume(GetComponent<Slider>().value);
            yield return null;
        }
    }
}
