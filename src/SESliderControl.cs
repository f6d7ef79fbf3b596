/*
 * Loads the stored SE volume into the attached Slider when the object awakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SESliderControl : MonoBehaviour
{
    /// <summary>
    /// Fileを読んでSliderを初期化するメソッド
    /// </summary>
    private void Awake()
    {
        GetComponent<Slider>().value = GlobalMethod.global.GetSEVolume();
    }
}
