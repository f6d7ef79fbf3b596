/*
 * Gallery buttons call OnClickImage with an id, which plays the decide sound and then loads the
 * scene named CGScene_ plus that id, so id 3 loads CGScene_3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GalleyCanvasControl : MonoBehaviour
{
    public void OnClickImage(int id)
    {
        GlobalMethod.global.CallDecideSE();
        StartCoroutine(GoToCG(id));
    }

    IEnumerator GoToCG(int id)
    {
        GameObject GalleryCanvas = GameObject.Find("GalleryCanvas");
        yield return GlobalMethod.global.MoveToNextScene(5, GalleryCanvas.transform, "CGScene_" + id);
    }
}
