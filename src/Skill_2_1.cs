/*
 * Runs a charging boss attack. It sets the HP gauge to 1000 and moves to its start position. Then
 * the boss repeatedly locks onto the player's position, recoils away from it, and dashes toward it
 * until its trigger touches a Wall. That contact ends the dash, fires a random burst from pooled
 * bullets and starts a rebound toward the start position, while the main loop waits 2 seconds
 * before the next charge. isFinish links the dash loop and the trigger handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill_2_1 : MonoBehaviour
{
    private BossHPGageControl bossHpGageControl;
    private readonly float HP = 1000;

    private List<GameObject> mainBulletPoolList;
    private GameObject bossBulletsLayer;
    private GameObject player;
    private GameObject bulletPrefab;

    /// <summary>
    /// Cleared by Attack and set by the first Wall contact; while it is true, further wall contacts
    /// are ignored.
    /// </summary>
    private bool isFinish;
    private int difficulty;

    void Start()
    {
        difficulty = GlobalMethod.global.GetCurrentDifficulty();

        bossHpGageControl = GameObject.Find("BossUI/HPImage").GetComponent<BossHPGageControl>();
        bossHpGageControl.SetMaxBossHp(HP);

        mainBulletPoolList = new List<GameObject>();
        bossBulletsLayer = GameObject.Find("BossBulletsLayer/Depth2");
        player = GameObject.Find("Player");
        bulletPrefab = Resources.Load<GameObject>("Prefabs/Stage/Orc/NormalBullet");
        StartCoroutine(StartSkill());
    }
    private IEnumerator StartSkill()
    {
        yield return StartCoroutine(MoveInitPosition());
        StartCoroutine(IgniteSkillEffect());
        StartCoroutine(MainShotCoroutine());
    }
    private IEnumerator MoveInitPosition()
    {
        Vector3 targetPos = GlobalMethod.global.GetBossInitPos();

        Vector3 moveVec = new Vector3(targetPos.x - transform.position.x, targetPos.y - transform.position.y, 0);
        moveVec.Normalize();
        while (!Close(targetPos))
        {
            transform.position = new Vector3(transform.position.x + moveVec.x * 1f, transform.position.y + moveVec.y * 1f, 0);
            yield return null;
        }
        transform.position = targetPos;
    }
    private IEnumerator IgniteSkillEffect()
    {
        yield return null;
    }
    private IEnumerator MainShotCoroutine()
    {
        while (!GlobalMethod.global.gameClearFlg)
        {
            yield return new WaitForSeconds(1f);
            // The aim is sampled once, so the player's movement during the recoil and dash does
            // not steer the boss.
            Vector3 aim = player.transform.position;
            yield return StartCoroutine(BackCharge(aim));
            yield return StartCoroutine(Attack(aim));
            yield return new WaitForSeconds(2f);
        }
    }
    private IEnumerator BackCharge(Vector2 ppos)
    {
        // Value is squared each frame (1.005, 1.010, 1.020 … 1.893, 3.585), so the loop runs 9
        // frames. Each step is 10 - value, shrinking from about 9 to 6.4 units, opposite the aim.
        float value = 1.005f;
        Vector3 pos = transform.position;
        Vector2 vec = new Vector2((ppos.x - pos.x) * -1, (ppos.y - pos.y) * -1).normalized;
        while (value <= 10)
        {

            pos = transform.position;
            // Z is set to 1 during the charge moves, unlike the move to the start position, which
            // keeps z at 0.
            transform.position = new Vector3(pos.x + vec.x * (10 - value), pos.y + vec.y * (10 - value), 1);
            value *= value;
            yield return null;
        }
    }
    private IEnumerator Attack(Vector2 ppos)
    {
        Vector3 pos = transform.position;
        // The dash direction is taken from the recoiled position, and the boss moves 10 units per
        // frame until OnTriggerEnter2D sets isFinish.
        Vector2 vec = new Vector2(ppos.x - pos.x, ppos.y - pos.y).normalized;
        isFinish = false;
        while (!isFinish)
        {
            pos = transform.position;
            transform.position = new Vector3(pos.x + vec.x * 10f, pos.y + vec.y * 10f, 1);
            yield return null;
        }
    }
    private IEnumerator Rebound()
    {
        float value = 1.005f;
        Vector3 pos = transform.position;
        Vector3 initPos = GlobalMethod.global.GetBossInitPos();
        Vector2 vec = new Vector2(initPos.x - pos.x, initPos.y - pos.y).normalized;
        // Same squaring as BackCharge but with a limit of 20, so one more step runs: 10 frames,
        // from about 19 down to 7.2 units, along a direction fixed at the start. It does not snap
        // onto the start position.
        while (value <= 20)
        {
            pos = transform.position;
            transform.position = new Vector3(pos.x + vec.x * (20 - value), pos.y + vec.y * (20 - value), 1);
            value *= value;
            yield return null;
        }
    }
    private void GenerateBullets()
    {
        GameObject GetUsableMainBullet()
        {
            foreach (GameObject p in mainBulletPoolList)
            {
                if (!p.activeSelf)
                {
                    return p;
                }
            }
            return null;
        }

        // 単発12 ウェーブ20
        int magazineSize = 20;
        if (difficulty == 0)
        {
            magazineSize = 12;
        }

        GlobalMethod.global.CallBossAttackSE();
        for (int i = 0; i < magazineSize; i++)
        {
            GameObject obj = GetUsableMainBullet();
            if (obj == null)
            {
                obj = Instantiate(bulletPrefab, this.transform.position, Quaternion.identity, bossBulletsLayer.transform);
                mainBulletPoolList.Add(obj);
            }
            else
            {
                obj.SetActive(true);
                obj.transform.position = this.transform.position;
            }

            EnemyBulletControl ebc = obj.GetComponent<EnemyBulletControl>();

            float angle = Random.Range(0f, 180f);

            // The X tangent of a random 0–180° angle and a random ±1 for Y let the normalized
            // heading point anywhere.
            Vector2 dir = new Vector2(Mathf.Tan(Mathf.Deg2Rad * angle), Mathf.Sign(Random.Range(-1f, 1f)));
            dir.Normalize();
            ebc.SetParam(dir, 0.4f);
        }

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!isFinish)
        {
            switch (collision.tag)
            {
                case "Wall":
                    isFinish = true;
                    GenerateBullets();
                    // Rebound is started, not awaited, so it runs during the main loop's 2-second
                    // wait.
                    StartCoroutine(Rebound());
                    break;
            }
        }
    }
    /// <summary>
    /// Box test: both axes within 10 units end the move to the start position, after which the boss
    /// snaps exactly onto the target.
    /// </summary>
    private bool Close(Vector3 tarPos)
    {
        bool closeX = false;
        bool closeY = false;
        Vector3 pos = transform.position;
        if (Mathf.Abs(tarPos.x - pos.x) < 10)
        {
            closeX = true;
        }
        if (Mathf.Abs(tarPos.y - pos.y) < 10)
        {
            closeY = true;
        }

        return closeX && closeY;
    }
}
