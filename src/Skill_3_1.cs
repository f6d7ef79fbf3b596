/*
 * Runs one boss attack pattern: it registers 1200 HP with the HP gauge, slides the boss to its
 * initial position, then runs two firing loops until the global clear flag is set. One loop aims
 * arrow bullets at the player every 0.1 s. The other launches small bullets upward with a random
 * sideways tilt, every 0.2 s or every 0.5 s on difficulty 0, and fits each new one with a
 * FallBullet component. Both kinds are pooled in lists that grow on demand and reuse inactive
 * entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill_3_1 : MonoBehaviour
{
    private readonly float HP = 1200;

    private BossHPGageControl bossHpGageControl;

    private List<GameObject> smallBulletPoolList;
    private List<GameObject> arrowBulletPoolList;
    private GameObject bossBulletsLayer;
    private GameObject bossBulletsBackLayer;

    private GameObject smallBulletPrefab;
    private GameObject arrowBulletPrefab;

    private GameObject Player;

    private float maxLeft;
    private float maxRight;
    private float gameWindowLength;
    private float topPos;

    /// <summary>
    /// Difficulty 0 slows the upward shots here; other values keep the 0.2 s rate.
    /// </summary>
    private int difficulty;

    // Start is called before the first frame update
    void Start()
    {
        difficulty = GlobalMethod.global.GetCurrentDifficulty();

        // Get BossHPGageControl
        bossHpGageControl = GameObject.Find("BossUI/HPImage").GetComponent<BossHPGageControl>();
        bossHpGageControl.SetMaxBossHp(HP);

        smallBulletPoolList = new List<GameObject>();
        arrowBulletPoolList = new List<GameObject>();
        bossBulletsLayer = GameObject.Find("BossBulletsLayer/Depth2");
        bossBulletsBackLayer = GameObject.Find("BossBulletsLayer/Depth1");

        smallBulletPrefab = Resources.Load<GameObject>("Prefabs/Stage/Tentacles/NormalBullet");
        arrowBulletPrefab = Resources.Load<GameObject>("Prefabs/Stage/Tentacles/ArrowBullet");
        Player = GameObject.Find("Player");

        maxLeft = GlobalMethod.global.GetMaxLeft();
        maxRight = GlobalMethod.global.GetMaxRight();
        gameWindowLength = maxRight - maxLeft;
        topPos = GlobalMethod.global.GetMaxTop();

        // Start Co-Routine
        StartCoroutine(this.StartSkill());
    }

    /// <summary>
    /// Firing starts only after the move to the start position has finished; the three coroutines
    /// then run in parallel.
    /// </summary>
    private IEnumerator StartSkill()
    {
        yield return StartCoroutine(this.MoveInitPosition());
        this.StartCoroutine(this.IgniteSkillEffect());
        this.StartCoroutine(this.MainShotCoroutine());
        this.StartCoroutine(this.UpperShotCoroutine());
    }

    /// <summary>
    /// Steps one unit per frame along the fixed start-to-target direction until within 10 units on
    /// both axes, then snaps to the target; from 300 units away that is about 290 frames. If it
    /// starts within range, it snaps at once and never steps along a zero direction.
    /// </summary>
    private IEnumerator MoveInitPosition()
    {
        var startPos = this.transform.position;
        var targetPos = GlobalMethod.global.GetBossInitPos();
        var moveVec = new Vector3(targetPos.x - startPos.x, targetPos.y - startPos.y, 0);
        moveVec.Normalize();

        while (!this.IsEndMove(targetPos))
        {
            var curPos = transform.position;
            transform.position = new Vector3(curPos.x + moveVec.x * 1, curPos.y + moveVec.y * 1, 0);
            yield return null;
        }

        transform.position = targetPos;
    }

    private IEnumerator IgniteSkillEffect()
    {
        yield return null;
    }

    /// <summary>
    /// Re-aims at the player's position on every shot, so each arrow heads to where the player is
    /// when it fires.
    /// </summary>
    private IEnumerator MainShotCoroutine()
    {
        var shotTime = 0.1f;
        while (!GlobalMethod.global.gameClearFlg)
        {
            var myPos = this.gameObject.transform.position;
            var playerPos = Player.transform.position;
            var vecX = playerPos.x - myPos.x;
            var vecY = playerPos.y - myPos.y;
            var vec = new Vector3(vecX, vecY, 0);
            this.GenerateArrowBullet(this.transform.position, vec.normalized);
            yield return new WaitForSeconds(shotTime);
        }
    }

    /// <summary>
    /// Searches the arrow pool and returns the first inactive entry, or null.
    /// </summary>
    private GameObject GetUsableMainBullet()
    {
        foreach (var bullet in arrowBulletPoolList)
        {
            if (!bullet.activeSelf)
            {
                return bullet;
            }
        }

        return null;
    }

    /// <summary>
    /// Plays the attack sound, takes or creates a pooled arrow, places it at pos and rotates it
    /// from vec. Atan2 gives the angle from +x, then 90 is added; e.g. vec (0,-1) gives -90 + 90 =
    /// 0 degrees.
    /// </summary>
    public void GenerateArrowBullet(Vector3 pos, Vector3 vec)
    {
        GlobalMethod.global.CallBossAttackSE();
        var mainBullet = GetUsableMainBullet();
        if (mainBullet == null)
        {
            mainBullet = Instantiate(this.arrowBulletPrefab, transform.position, Quaternion.identity, bossBulletsLayer.transform);
            arrowBulletPoolList.Add(mainBullet);
        }
        else
        {
            mainBullet.SetActive(true);
        }
        mainBullet.transform.position = pos;
        var angle = Mathf.Atan2(vec.y, vec.x) * Mathf.Rad2Deg + 90;
        mainBullet.transform.rotation = Quaternion.AngleAxis(angle, new Vector3(0, 0, 1));
        // The arrow gets 5.0 here and the small bullets get 1.5.
        mainBullet.GetComponent<EnemyBulletControl>().SetParam(new Vector2(vec.x, vec.y), 5.0f);
    }

    /// <summary>
    /// A tilt of -0.2..0.2 against 1 on y gives at most about 11 degrees from straight up after
    /// normalizing.
    /// </summary>
    private IEnumerator UpperShotCoroutine()
    {
        var shotTime = 0.2f;
        if (difficulty == 0)
        {
            shotTime = 0.5f;
        }

        while (!GlobalMethod.global.gameClearFlg)
        {
            var vec = new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), 1, 0);
            this.GenerateFallBullet(this.transform.position, vec.normalized);
            yield return new WaitForSeconds(shotTime);
        }
    }
    /// <summary>
    /// Searches the small-bullet pool and returns the first inactive entry, or null.
    /// </summary>
    private GameObject GetUsableFallBullet()
    {
        foreach (var bullet in smallBulletPoolList)
        {
            if (!bullet.activeSelf)
            {
                return bullet;
            }
        }

        return null;
    }

    public void GenerateFallBullet(Vector3 pos, Vector3 vec)
    {
        GlobalMethod.global.CallBossAttackSE();
        var mainBullet = GetUsableFallBullet();
        if (mainBullet == null)
        {
            mainBullet = Instantiate(this.smallBulletPrefab, transform.position, Quaternion.identity, bossBulletsLayer.transform);
            smallBulletPoolList.Add(mainBullet);
            // Added once per pooled bullet; FallBullet restarts its fall each time it is enabled.
            mainBullet.AddComponent<FallBullet>();
        }
        else
        {
            mainBullet.SetActive(true);
        }
        mainBullet.transform.position = pos;
        // Unlike arrows, small bullets keep the rotation they already have.
        mainBullet.GetComponent<EnemyBulletControl>().SetParam(new Vector2(vec.x, vec.y), 1.5f);
    }


    /// <summary>
    /// Uses a 10-unit tolerance per axis; since each step moves at most one unit per axis, the boss
    /// cannot jump over the target window.
    /// </summary>
    private bool IsEndMove(Vector3 tarPos)
    {
        var isEndY = false;
        var isEndX = false;
        var myPos = transform.position;

        if (Mathf.Abs(tarPos.x - myPos.x) < 10)
        {
            isEndX = true;
        }

        if (Mathf.Abs(tarPos.y - myPos.y) < 10)
        {
            isEndY = true;
        }

        return (isEndX && isEndY);
    }

}
