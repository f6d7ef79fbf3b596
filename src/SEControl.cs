/*
 * Plays this object's sound at start, at a tenth of the global effect volume.
 */
using UnityEngine;

public class SEControl : MonoBehaviour
{
    void Start()
    {
        GetComponent<AudioSource>().volume = GlobalMethod.global.GetSEVolume()*0.1f;
        GetComponent<AudioSource>().Play();
    }
}
