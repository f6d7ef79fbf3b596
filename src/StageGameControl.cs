/*
 * Sets up a stage scene: it picks the boss music by scene name and sets the player's bounds at
 * each wall's inner edge, its centre moved half its RectTransform size toward the stage. It then
 * spawns the current boss and polls for R to reload the Stage scene or T to return to
 * GameHomeScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StageGameControl : MonoBehaviour
{
    /// <summary>
    /// Passed to GlobalMethod's MoveToNextScene together with the stage canvas.
    /// </summary>
    private const float FEED_SPEED = 2.0f;
    public GameObject TopWall;
    public GameObject BottomWall;
    public GameObject LeftWall;
    public GameObject RightWall;
    private GameObject StageCanvas;

    // Start is called before the first frame update
    void Start()
    {
        // Any scene not named Stage gets the second boss track.
        if(SceneManager.GetActiveScene().name == "Stage")
        {
            GlobalMethod.global.SetAudioClip("first_boss");
        }
        else
        {
            GlobalMethod.global.SetAudioClip("second_boss");
        }

        GlobalMethod.global.StartBGM();

        // Init Max pos
        GlobalMethod.global.InitMaxPos(
        TopWall.transform.position.y - (TopWall.GetComponent<RectTransform>().sizeDelta.y / 2),
        BottomWall.transform.position.y + (BottomWall.GetComponent<RectTransform>().sizeDelta.y / 2),
        LeftWall.transform.position.x + (LeftWall.GetComponent<RectTransform>().sizeDelta.x / 2),
        RightWall.transform.position.x - (RightWall.GetComponent<RectTransform>().sizeDelta.x / 2));

        StageCanvas = GameObject.Find("StageCanvas");


        GenerateBoss();
        StartCoroutine(this.InputCommandKey());
    }

    private void GenerateBoss()
    {
        // The prefab path ends in Boss plus the current enemy value; SubBulletControl finds the
        // spawned instance by that name with (Clone) appended.
        var BossPrefab = Resources.Load<GameObject>("Prefabs/Stage/Boss/Boss" + GlobalMethod.global.GetCurrentEnemy());
        var BossLayer = GameObject.Find("BossLayer");
        var position = GlobalMethod.global.GetBossInitPos();
        Instantiate(BossPrefab, position, Quaternion.identity, BossLayer.transform);
    }

    private IEnumerator InputCommandKey()
    {
        while (true)
        {
            var rKey = Input.GetKey(KeyCode.R);
            var tKey = Input.GetKey(KeyCode.T);
            if (rKey)
            {
                // Yielding the transition pauses key polling until it completes.
                yield return MoveToNextScene("Stage");
            }
            else if (tKey)
            {
                yield return MoveToNextScene("GameHomeScene");
            }

            yield return null;
        }
    }

    private IEnumerator MoveToNextScene(string sceneName)
    {
        // Play stops and the clear flag is reset before the transition begins.
        GlobalMethod.global.isPlaying = false;
        GlobalMethod.global.gameClearFlg = false;

        yield return GlobalMethod.global.MoveToNextScene(FEED_SPEED, StageCanvas.transform, sceneName);
    }
}
