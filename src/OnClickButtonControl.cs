/*
 * Handles the title screen's buttons. Each button first plays a decide or cancel sound, then
 * starts a faded scene change, quits, or swaps between the title and config canvases. Leaving the
 * config screen saves both slider values through GlobalMethod before the title canvas is shown
 * again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OnClickButtonControl : MonoBehaviour
{
    // Objects
    public GameObject TitleCanvas;
    public GameObject ConfigCanvas;

    // Fields
    /// <summary>
    /// 画面のフェードの速さ
    /// </summary>
    private const float FEED_SPEED = 2;

    /// <summary>
    /// システムのボタンを押した時の挙動を制御するメソッド
    /// </summary>
    public void OnClickStartButton()
    {
        GlobalMethod.global.CallDecideSE();

        StartCoroutine(MoveToNextScene("GameHomeScene"));
    }

    public void OnClickGalleryButton()
    {
        GlobalMethod.global.CallDecideSE();

        StartCoroutine(MoveToNextScene("GalleryScene"));
    }

    public void OnClickConfigButton()
    {
        GlobalMethod.global.CallDecideSE();

        TitleCanvas.SetActive(false);
        ConfigCanvas.SetActive(true);
    }

    public void OnClickEndButton()
    {
        GlobalMethod.global.CallCancelSE();

        // Application.Quit has no effect when run inside the editor.
        Application.Quit();
    }

    public void OnClickBackButton()
    {
        GlobalMethod.global.CallCancelSE();

        // The sliders are found by name, and Find only returns active objects, so these reads must
        // come before ConfigCanvas is hidden.
        GlobalMethod.global.SetBGMVolume(
            GameObject.Find("BGMSlider").GetComponent<Slider>().value
        );
        GlobalMethod.global.SetSEVolume(
            GameObject.Find("SESlider").GetComponent<Slider>().value
        );

        TitleCanvas.SetActive(true);
        ConfigCanvas.SetActive(false);
    }

    /// <summary>
    /// タイトルから遷移する入り口となるメソッド
    /// </summary>
    private IEnumerator MoveToNextScene(string sceneName)
    {
        // The shared fade routine works on the TitleCanvas transform at FEED_SPEED before it loads
        // the named scene.
        yield return GlobalMethod.global.MoveToNextScene(FEED_SPEED, TitleCanvas.transform, sceneName);
    }
}
