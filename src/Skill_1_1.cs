/*
 * Runs a boss attack pattern. It sets the boss HP gauge to 800, then the boss glides to its start
 * position. Two independent loops then fire bursts of 20 randomly aimed bullets from per-type
 * object pools until the game-clear flag is set. The normal burst repeats every half second. The
 * shake burst follows a charge sound and repeats every 3 seconds, or 6 on difficulty 0. Both loops
 * use the scene objects found in Start, so those paths must exist when this component starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill_1_1 : MonoBehaviour
{
    private BossHPGageControl bossHpGageControl;
    private readonly float HP = 800;

    /// <summary>
    /// Pools hold every bullet this skill has created. Inactive entries are reused before new ones
    /// are instantiated, so each pool grows only to the peak number alive at once.
    /// </summary>
    List<GameObject> mainBulletPoolList;
    List<GameObject> shakeBulletPoolList;
    GameObject bossBulletsLayer;

    int difficulty;
    // Start is called before the first frame update
    void Start()
    {
        difficulty = GlobalMethod.global.GetCurrentDifficulty();
        bossHpGageControl = GameObject.Find("BossUI/HPImage").GetComponent<BossHPGageControl>();
        bossHpGageControl.SetMaxBossHp(HP);

        mainBulletPoolList = new List<GameObject>();
        shakeBulletPoolList = new List<GameObject>();
        bossBulletsLayer = GameObject.Find("BossBulletsLayer/Depth2");
        StartCoroutine(StartSkill());

    }
    private IEnumerator StartSkill()
    {
        // The firing loops start only after the move finishes; they are started without yield, so
        // they then run side by side.
        yield return StartCoroutine(MoveInitPosition());
        StartCoroutine(IgniteSkillEffect());
        StartCoroutine(MainShotCoroutine());
        StartCoroutine(ShakeShotCoroutine());
    }
    private IEnumerator MoveInitPosition()
    {
        Vector3 targetPos = GlobalMethod.global.GetBossInitPos();

        Vector3 moveVec = new Vector3(targetPos.x - transform.position.x, targetPos.y - transform.position.y, 0);
        moveVec.Normalize();
        // Steps 1 unit per frame along a direction fixed at the start, then snaps onto the target
        // once inside the 10-unit box checked by Close.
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

            GenerateMainShot();
            yield return new WaitForSeconds(0.5f);
        }
    }

    private IEnumerator ShakeShotCoroutine()
    {
        float waitTime = 3f;
        if (difficulty == 0)
        {
            waitTime = 6f;
        }
        while (!GlobalMethod.global.gameClearFlg)
        {
            // ChargeEffect plays the burst sound and yields one frame, so the shake burst follows
            // the sound by a frame.
            yield return StartCoroutine(ChargeEffect());
            GenerateShakeShot();
            yield return new WaitForSeconds(waitTime);
        }
    }
    private IEnumerator ChargeEffect()
    {
        GlobalMethod.global.CallBurstSE();
        yield return null;
    }
    private void GenerateShakeShot()
    {
        GameObject GetUsableShakeBullet()
        {
            foreach (GameObject p in shakeBulletPoolList)
            {
                if (!p.activeSelf)
                {
                    return p;
                }
            }
            return null;
        }

        GameObject bulletPrefab = Resources.Load<GameObject>("Prefabs/Stage/Slime/ShakeBullet");

        GlobalMethod.global.CallBossAttackSE();
        for (int i = 0; i < 20; i++)
        {
            GameObject obj = GetUsableShakeBullet();
            if(obj == null)
            {
                obj = Instantiate(bulletPrefab, this.transform.position, Quaternion.identity, bossBulletsLayer.transform);
                shakeBulletPoolList.Add(obj);
            }
            else
            {
                // A reused bullet is reactivated and moved to the boss; a new one is instantiated
                // there under the depth layer.
                obj.SetActive(true);
                obj.transform.position = this.transform.position;
            }

            EnemyBulletControl ebc = obj.GetComponent<EnemyBulletControl>();

            float angle = Random.Range(0f, 180f);

            // X is the tangent of a random 0–180° angle and Y a random ±1, so after normalizing
            // any heading is possible. For example, 45° gives (0.71, ±0.71), 135° gives (-0.71,
            // ±0.71), and angles near 90° give almost horizontal shots.
            Vector2 dir = new Vector2(Mathf.Tan(Mathf.Deg2Rad * angle), Mathf.Sign(Random.Range(-1f, 1f)));
            dir.Normalize();
            // Shake bullets get 1 as the second SetParam argument, while the normal burst passes
            // 4.
            ebc.SetParam(dir, 1f);
        }

    }
    private void GenerateMainShot()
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

        GameObject bulletPrefab = Resources.Load<GameObject>("Prefabs/Stage/Slime/NormalBullet");

        GlobalMethod.global.CallBossAttackSE();
        for (int i = 0; i < 20; i++)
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

            Vector2 dir = new Vector2(Mathf.Tan(Mathf.Deg2Rad * angle), Mathf.Sign(Random.Range(-1f, 1f)));
            dir.Normalize();
            ebc.SetParam(dir, 4f);
        }

    }


    /// <summary>
    /// Tests a box, not a distance: each axis must be under 10 units apart, which also bounds how
    /// far the final snap in MoveInitPosition can jump.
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
