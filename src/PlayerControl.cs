/*
 * Drives the player ship: arrow keys move it inside the stage bounds, holding Z fires main and sub
 * bullets, and it blinks as invulnerable for three seconds after spawning and after each hit.
 * Movement and both shot loops are separate endless coroutines that act only while
 * GlobalMethod.global.isPlaying is true. Bullets come from two lists that grow on demand and reuse
 * any inactive entry, since bullets deactivate themselves on impact. A hit by the boss or an enemy
 * bullet while not invulnerable plays a sound and starts the global game-over coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerControl : MonoBehaviour
{
    private GameObject StageCanvas;
    /// <summary>
    /// Units moved per frame on one axis; diagonals and slow mode scale it down.
    /// </summary>
    private const float MOVE_SPEED = 5.0f;
    /// <summary>
    /// Pool entries are only ever added, never removed; an inactive entry is free for reuse.
    /// </summary>
    private List<GameObject> mainBulletPoolObjs = new List<GameObject>();
    private List<GameObject> subBulletPoolObjs = new List<GameObject>();

    public Image image;
    public int life;

    /// <summary>
    /// Its Image is shown only while LeftShift (slow move) is held.
    /// </summary>
    public GameObject CoreObject;
    private Image CoreImage;

    /// <summary>
    /// True while the ship ignores collisions with the boss and enemy bullets.
    /// </summary>
    private bool isInvisible;

    // Start is called before the first frame update
    void Start()
    {
        StageCanvas = GameObject.Find("StageCanvas");
        CoreImage = CoreObject.GetComponent<Image>();

        // Starts invulnerable so the ship cannot be hit on spawning; DoInvisible clears the flag
        // after three seconds.
        isInvisible = true;
        StartCoroutine(this.DoInvisible());

        life = 4;
        StartCoroutine(this.DoMove());
        StartCoroutine(this.DoMainShot());
        StartCoroutine(this.DoSubShot());
    }

    private IEnumerator DoMove()
    {
        // Get Object Scales
        var maxLeft = GlobalMethod.global.GetMaxLeft();
        // The bounds are read once, on the coroutine's first step, so they must already be set by
        // then and later changes are not seen.
        var maxRight = GlobalMethod.global.GetMaxRight();
        var maxTop = GlobalMethod.global.GetMaxTop();
        var maxBottom = GlobalMethod.global.GetMaxBottom();

        while (true)
        {
            if (GlobalMethod.global.isPlaying)
            {

                var upKey = Input.GetKey(KeyCode.UpArrow);
                var downKey = Input.GetKey(KeyCode.DownArrow);
                var leftKey = Input.GetKey(KeyCode.LeftArrow);
                var rightKey = Input.GetKey(KeyCode.RightArrow);
                var slowMoveKey = Input.GetKey(KeyCode.LeftShift);

                if (!GlobalMethod.global.isPlaying)
                {
                    yield return null;
                    continue;
                }
                // The core marker appears only in slow mode.
                CoreImage.enabled = slowMoveKey;


                float moveValueX = 0;
                float moveValueY = 0;

                // Opposite keys held together cancel to zero on that axis.
                if (upKey && !downKey)
                {
                    moveValueY = MOVE_SPEED;
                }
                else if (!upKey && downKey)
                {
                    moveValueY = -MOVE_SPEED;
                }

                if (leftKey && !rightKey)
                {
                    moveValueX = -MOVE_SPEED;
                }
                else if (!leftKey && rightKey)
                {
                    moveValueX = MOVE_SPEED;
                }

                // Keeps diagonal speed equal to straight speed: each axis becomes sqrt(2.5² +
                // 2.5²) ≈ 3.54, and 3.54 on both axes is a step of 5.
                if (moveValueX != 0 && moveValueY != 0)
                {
                    var x = moveValueX / 2;
                    var y = moveValueY / 2;

                    var rootVal = Mathf.Sqrt(x * x + y * y);
                    var xNew = rootVal * Mathf.Sign(moveValueX);
                    var yNew = rootVal * Mathf.Sign(moveValueY);

                    moveValueX = xNew;
                    moveValueY = yNew;
                }

                // Slow mode divides the step by 3, e.g. 5 becomes about 1.67.
                if (slowMoveKey)
                {
                    moveValueX = moveValueX / 3;
                    moveValueY = moveValueY / 3;
                }

                var newX = transform.position.x + moveValueX;
                var newY = transform.position.y + moveValueY;

                // Clamps to the bounds so the ship stays between the walls; y grows upward, so
                // maxTop is the upper limit.
                if (newX < maxLeft)
                {
                    newX = maxLeft;
                }
                else if (newX > maxRight)
                {
                    newX = maxRight;
                }

                if (newY > maxTop)
                {
                    newY = maxTop;
                }
                else if (newY < maxBottom)
                {
                    newY = maxBottom;
                }
                transform.position = new Vector3(newX, newY, 0);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Returns the first inactive pooled main bullet, or null when all are in use so the caller
    /// instantiates a new one.
    /// </summary>
    private GameObject GetUsableMainBullet()
    {
        foreach (var bullet in mainBulletPoolObjs)
        {
            if (!bullet.activeSelf)
            {
                return bullet;
            }
        }

        return null;
    }

    /// <summary>
    /// Fires a two-bullet volley every 0.1 s while Z is held, from 20 units above the ship.
    /// </summary>
    private IEnumerator DoMainShot()
    {
        var bulletPrefab = Resources.Load<GameObject>("Prefabs/Stage/PlayerShot/MainBullet");
        var PlayerBulletsLayer = GameObject.Find("PlayerBulletsLayer");
        while (true)
        {
            if (GlobalMethod.global.isPlaying)
            { 
                var key = Input.GetKey(KeyCode.Z);
                if (key && GlobalMethod.global.isPlaying)
                {
                    var pos = new Vector3(transform.position.x, transform.position.y + 20, transform.position.z);
                    var sumAngle = 5f;
                    var divideCount = 2;
                    // With sumAngle 5 and two bullets, delta is 5 and the angles are 2.5 and -2.5
                    // degrees from straight up.
                    var delta = sumAngle / (divideCount - 1);
                    for (var i = 0; i < divideCount; ++i)
                    {
                        var angle = sumAngle - (sumAngle / 2) - (delta * i);
                        // tan(angle) against 1 gives a vector tilted that many degrees from the y
                        // axis; normalizing keeps the bullet's speed the same at every angle.
                        var vec = new Vector2(Mathf.Tan(angle * Mathf.Deg2Rad), 1);
                        vec.Normalize();
                        // The first bullet of the volley is already active, so the second lookup
                        // picks a different entry.
                        var obj = GetUsableMainBullet();
                        
                        if (obj == null)
                        {
                            obj = Instantiate(bulletPrefab, pos, Quaternion.identity, PlayerBulletsLayer.transform);
                            mainBulletPoolObjs.Add(obj);
                        }
                        else
                        {
                            obj.SetActive(true);
                            // Position is set after activation so it overrides the move made by
                            // the bullet's first coroutine step.
                            obj.transform.position = pos;
                        }
                        // Each main bullet carries power 2.
                        obj.GetComponent<MainBulletControl>().SetParam(vec, 2);

                    }
                }
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    private GameObject GetUsableSubBullet()
    {
        foreach (var bullet in subBulletPoolObjs)
        {
            if (!bullet.activeSelf)
            {
                return bullet;
            }
        }

        return null;
    }


    /// <summary>
    /// Fires four-bullet sub volleys: with LeftShift held every 0.2 s at a 10-degree spread,
    /// otherwise every 0.4 s at a 60-degree spread.
    /// </summary>
    private IEnumerator DoSubShot()
    {
        // Per-slot homing offsets passed to SubBulletControl; the outer bullets get the larger
        // values.
        var subAttackList = new float[] { -0.6f, -0.3f, 0.3f, 0.6f };
        var bulletPrefab = Resources.Load<GameObject>("Prefabs/Stage/PlayerShot/SubBullet");
        var PlayerBulletsLayer = GameObject.Find("PlayerBulletsLayer");
        while (true)
        {
            if (GlobalMethod.global.isPlaying)
            {
                var key = Input.GetKey(KeyCode.Z);
                var isShift = Input.GetKey(KeyCode.LeftShift);
                if (key && GlobalMethod.global.isPlaying)
                {
                    var sumAngle = 10f;
                    if (!isShift)
                    {
                        sumAngle = 60f;
                        // Z and LeftShift were read before this wait, so the volley uses those
                        // readings but the ship's position 0.2 s later, without checking isPlaying
                        // again.
                        yield return new WaitForSeconds(0.2f);
                    }
                    
                    var pos = new Vector3(transform.position.x, transform.position.y + 20, transform.position.z);
                    var divideCount = 4;
                    // For 60 degrees delta is 20 and the angles are 30, 10, -10, -30; for 10
                    // degrees they are 5, about 1.67, -1.67, -5.
                    var delta = sumAngle / (divideCount - 1);
                    for (var i = 0; i < divideCount; ++i)
                    {
                        var angle = sumAngle - (sumAngle / 2) - (delta * i);
                        var vec = new Vector2(Mathf.Tan(angle * Mathf.Deg2Rad), 1);
                        vec.Normalize();
                        var obj = GetUsableSubBullet();


                        if (obj == null)
                        {
                            obj = Instantiate(bulletPrefab, pos, Quaternion.identity, PlayerBulletsLayer.transform);
                            subBulletPoolObjs.Add(obj);
                        }
                        else
                        {
                            obj.SetActive(true);
                            obj.transform.position = pos;
                        }

                        // Power 0.8; the slow flag makes the bullet fly straight instead of
                        // homing.
                        obj.GetComponent<SubBulletControl>().SetParam(vec, 0.8f, isShift, subAttackList[i]);
                    }
                }
            }
            yield return new WaitForSeconds(0.2f);
        }
    }


    /// <summary>
    /// 自機の除去判定を無効化するCoroutie
    /// </summary>
    private IEnumerator DoInvisible()
    {
        // Toggles alpha between 0 and 1 every 0.1 s for 3 s, about 30 toggles, then leaves the
        // ship opaque. Collisions start this only while the flag is false, so two runs never
        // overlap.
        this.isInvisible = true;
        var invisibleTime = Time.time + 3;
        var isIndicate = false;
        while (Time.time < invisibleTime)
        {
            if (isIndicate)
            {
                this.image.color = new Color(1, 1, 1, 1);
            }
            else
            {
                this.image.color = new Color(1, 1, 1, 0);
            }
            isIndicate = !isIndicate;
            yield return new WaitForSeconds(0.1f);
        }
        this.image.color = new Color(1, 1, 1, 1);
        this.isInvisible = false;
    }

    /// <summary>
    /// Boss contact and enemy bullets are handled alike. GameOver runs as a coroutine hosted by
    /// this component, so it runs only while this object stays active.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        switch (collision.tag)
        {
            case ("Boss"):
                if (!(this.isInvisible))
                {
                    GlobalMethod.global.CallPlayerDamageSE();
                    StartCoroutine(this.DoInvisible());
                    StartCoroutine(GlobalMethod.global.GameOver());
                }
                break;
            case ("EnemyBullet"):
                if (!(this.isInvisible))
                {
                    GlobalMethod.global.CallPlayerDamageSE();
                    StartCoroutine(this.DoInvisible());
                    StartCoroutine(GlobalMethod.global.GameOver());
                }
                break;
        }
    }
}
