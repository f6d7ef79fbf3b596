using UnityEngine;

/// <summary>
/// Sits on the BGMControl object beside the AudioSource that plays the music.
/// </summary>
public class BGMControl : MonoBehaviour
{
    /// <summary>
    /// BGMの音量を変更するメソッド
    /// </summary>
    public void OnChangeVolume(float volume)
    {
        // The 0-10 slider scale becomes the AudioSource's 0-1.
        GetComponent<AudioSource>().volume = volume * 0.1f;
    }
}
