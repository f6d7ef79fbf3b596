/*
 * On start, loads and plays the title BGM through GlobalMethod and writes the application version
 * into the assigned Text object.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleControl : MonoBehaviour
{
    // Objects
    public GameObject AppVerTextObject;

    /// <summary>
    /// 初期化用メソッド
    /// </summary>
    void Start()
    {
        // BGMの読み込み
        GlobalMethod.global.SetAudioClip("title");
        // SetAudioClip runs first so that StartBGM plays the title clip.
        GlobalMethod.global.StartBGM();

        // アプリケーションのVerを画面に表示
        string appVer = Application.version;
        AppVerTextObject.GetComponent<Text>().text = "Application Version: " + appVer;
    }
}
