using System.Collections;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Game-wide state and helpers, kept across scene loads: the volumes, the music, the sound
/// effects, scene changes, the play-area bounds and the stage's progress.
/// </summary>
public class GlobalMethod : MonoBehaviour
{
    public static GlobalMethod global;

    public bool isPlaying;
    public bool gameClearFlg;

    // Set in the scene; the home scene chooses them.
    public int currentStage;
    public int currentEnemy;
    public int currentDifficulty;

    private const float DEFAULT_VOLUME = 5;
    private const string VOLUME_FILE = "volume.txt";
    private float bgmVolume;
    private float seVolume;

    private AudioSource bgmSource;

    private float maxTop;
    private float maxBottom;
    private float maxLeft;
    private float maxRight;

    private void Awake()
    {
        global = this;
        DontDestroyOnLoad(this.gameObject);
        // The music plays on the child object named BGMControl.
        bgmSource = GameObject.Find("BGMControl").GetComponent<AudioSource>();
        LoadVolume();
    }

    /// <summary>
    /// Fileから音量を読むメソッド。Fileが無い時は初期値
    /// </summary>
    private void LoadVolume()
    {
        bgmVolume = DEFAULT_VOLUME;
        seVolume = DEFAULT_VOLUME;
        var path = Path.Combine(Application.persistentDataPath, VOLUME_FILE);
        if (File.Exists(path))
        {
            var lines = File.ReadAllLines(path);
            bgmVolume = float.Parse(lines[0], CultureInfo.InvariantCulture);
            seVolume = float.Parse(lines[1], CultureInfo.InvariantCulture);
        }
    }

    private void SaveVolume()
    {
        File.WriteAllLines(Path.Combine(Application.persistentDataPath, VOLUME_FILE), new string[] {
            bgmVolume.ToString(CultureInfo.InvariantCulture),
            seVolume.ToString(CultureInfo.InvariantCulture)
        });
    }

    public float GetBGMVolume()
    {
        return bgmVolume;
    }

    public void SetBGMVolume(float volume)
    {
        bgmVolume = volume;
        SaveVolume();
    }

    public float GetSEVolume()
    {
        return seVolume;
    }

    public void SetSEVolume(float volume)
    {
        seVolume = volume;
        SaveVolume();
    }

    /// <summary>
    /// BGMを設定するメソッド
    /// </summary>
    public void SetAudioClip(string clipName)
    {
        bgmSource.clip = Resources.Load<AudioClip>("BGM/" + clipName);
    }

    public void StartBGM()
    {
        // The stored volume is scaled by 0.1, as SEControl does.
        bgmSource.volume = bgmVolume * 0.1f;
        bgmSource.Play();
    }

    public void CallDecideSE()
    {
        CallSE("Decide");
    }

    public void CallCancelSE()
    {
        CallSE("Cancel");
    }

    public void CallBossAttackSE()
    {
        CallSE("BossAttack");
    }

    public void CallBurstSE()
    {
        CallSE("Burst");
    }

    public void CallPlayerDamageSE()
    {
        CallSE("PlayerDamage");
    }

    /// <summary>
    /// The prefab plays itself (SEControl) and goes away (AutoDestroy).
    /// </summary>
    private void CallSE(string seName)
    {
        Instantiate(Resources.Load<GameObject>("Prefabs/SE/" + seName));
    }

    /// <summary>
    /// Fades a panel in over the canvas, then loads the scene.
    /// </summary>
    public IEnumerator MoveToNextScene(float speed, Transform canvas, string sceneName)
    {
        var panel = Instantiate(Resources.Load<GameObject>("Prefabs/FeedPanel"), canvas.position, Quaternion.identity, canvas);
        yield return panel.GetComponent<FeedOut>().FeedOutCoroutine(speed);
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// Sets the inner edges of the walls, which bound the play area.
    /// </summary>
    public void InitMaxPos(float top, float bottom, float left, float right)
    {
        maxTop = top;
        maxBottom = bottom;
        maxLeft = left;
        maxRight = right;
    }

    public float GetMaxTop()
    {
        return maxTop;
    }

    public float GetMaxBottom()
    {
        return maxBottom;
    }

    public float GetMaxLeft()
    {
        return maxLeft;
    }

    public float GetMaxRight()
    {
        return maxRight;
    }

    /// <summary>
    /// Centred between the side walls, a quarter of the play height below the top.
    /// </summary>
    public Vector3 GetBossInitPos()
    {
        return new Vector3((maxLeft + maxRight) / 2, maxTop - (maxTop - maxBottom) / 4, 0);
    }

    public int GetCurrentStage()
    {
        return currentStage;
    }

    public int GetCurrentEnemy()
    {
        return currentEnemy;
    }

    public int GetCurrentDifficulty()
    {
        return currentDifficulty;
    }

    public void GameStart()
    {
        isPlaying = true;
    }

    /// <summary>
    /// Play stops and the player bursts.
    /// </summary>
    public IEnumerator GameOver()
    {
        isPlaying = false;
        GameObject.Find("Player").AddComponent<GenerateDeathEffect>();
        yield break;
    }

    /// <summary>
    /// Lowers the boss's gauge. The first time it empties, the stage is cleared and the boss bursts.
    /// </summary>
    public void DamageBoss(float pow)
    {
        var isDead = GameObject.Find("BossUI/HPImage").GetComponent<BossHPGageControl>().DamageBossHp(pow);
        if (isDead && !gameClearFlg)
        {
            gameClearFlg = true;
            isPlaying = false;
            GameObject.Find("Boss" + currentEnemy + "(Clone)").AddComponent<GenerateDeathEffect>();
        }
    }
}
