// The host's part: each scene and prefab built in code, as the engine would load them from its asset
// files. Screen pixels, origin bottom left. There is no art: images are blank.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Registers the assets that the scripts load from Resources and a builder for each scene.
    /// </summary>
    public static void Register()
    {
        // Each sound prefab is loaded by GlobalMethod.CallSE from Prefabs/SE/ plus the same word;
        // its AudioSource holds a clip of that name, SEControl plays it and AutoDestroy removes it
        // with destroyTime 1.
        foreach (var se in new[] { "Decide", "Cancel", "BossAttack", "Burst", "PlayerDamage" })
        {
            var prefab = new GameObject(se + "SE");
            prefab.AddComponent<AudioSource>().clip = new AudioClip(se);
            prefab.AddComponent<SEControl>();
            prefab.AddComponent<AutoDestroy>().destroyTime = 1;
            Resources.Add("Prefabs/SE/" + se, prefab);
        }
        // A full-screen 800 by 600 panel that starts fully transparent; MoveToNextScene
        // instantiates it at the canvas position under the canvas, and FeedOut fades it before the
        // load.
        var feedPanel = Make("FeedPanel", null, 0, 0, 800, 600);
        feedPanel.AddComponent<Image>().color = new Color(0, 0, 0, 0);
        feedPanel.AddComponent<FeedOut>();
        Resources.Add("Prefabs/FeedPanel", feedPanel);
        // Music clips are found by GlobalMethod.SetAudioClip under BGM/ plus the clip name.
        foreach (var clip in new[] { "title", "first_boss", "second_boss" })
        {
            Resources.Add("BGM/" + clip, new AudioClip(clip));
        }

        // Player shots are tagged PlayerBullet and boss shots EnemyBullet; the tag and the given
        // size are what the trigger test in Engine sees.
        Resources.Add("Prefabs/Stage/PlayerShot/MainBullet", Prefab<MainBulletControl>("MainBullet", "PlayerBullet", 8, 16));
        Resources.Add("Prefabs/Stage/PlayerShot/SubBullet", Prefab<SubBulletControl>("SubBullet", "PlayerBullet", 8, 8));
        // Boss prefabs are numbered 1 to 3 to match currentEnemy; a clone is named like
        // Boss1(Clone), which GlobalMethod.DamageBoss and the state report look up.
        Resources.Add("Prefabs/Stage/Boss/Boss1", Prefab<Skill_1_1>("Boss1", "Boss", 80, 80));
        Resources.Add("Prefabs/Stage/Boss/Boss2", Prefab<Skill_2_1>("Boss2", "Boss", 80, 80));
        Resources.Add("Prefabs/Stage/Boss/Boss3", Prefab<Skill_3_1>("Boss3", "Boss", 80, 80));
        // Three NormalBullet prefabs share one object name but are separate objects under separate
        // paths, so changing one leaves the others as they are.
        Resources.Add("Prefabs/Stage/Slime/NormalBullet", Prefab<EnemyBulletControl>("NormalBullet", "EnemyBullet", 12, 12));
        var shakeBullet = Prefab<EnemyBulletControl>("ShakeBullet", "EnemyBullet", 12, 12);
        // ShakeBullet carries both EnemyBulletControl and ShakeBulletScript.
        shakeBullet.AddComponent<ShakeBulletScript>();
        Resources.Add("Prefabs/Stage/Slime/ShakeBullet", shakeBullet);
        Resources.Add("Prefabs/Stage/Orc/NormalBullet", Prefab<EnemyBulletControl>("NormalBullet", "EnemyBullet", 12, 12));
        Resources.Add("Prefabs/Stage/Tentacles/NormalBullet", Prefab<EnemyBulletControl>("NormalBullet", "EnemyBullet", 12, 12));
        Resources.Add("Prefabs/Stage/Tentacles/ArrowBullet", Prefab<EnemyBulletControl>("ArrowBullet", "EnemyBullet", 8, 16));
        // The burst effect has no collider or tag, so it takes no part in triggers; each
        // DeathEffectControl counts as a burst in the state report.
        var deleteEffect = Make("DeleteEffect", null, 0, 0, 60, 60);
        deleteEffect.AddComponent<Image>();
        deleteEffect.AddComponent<DeathEffectControl>();
        Resources.Add("Prefabs/Stage/DeleteEffect", deleteEffect);

        // Builders are keyed by the names passed to LoadScene; GameHomeScene and the CG scenes
        // build nothing, so after loading one only objects kept across loads remain.
        SceneManager.builders["TitleScene"] = Title;
        SceneManager.builders["Stage"] = Stage;
        SceneManager.builders["GalleryScene"] = Gallery;
        SceneManager.builders["GameHomeScene"] = () => { };
        for (var i = 1; i <= 3; i++)
        {
            // CG scenes are art only: blank placeholders.
            SceneManager.builders["CGScene_" + i] = () => { };
        }
    }

    /// <summary>
    /// Sets the parent before the position and stores the size in sizeDelta, which Engine.Overlap
    /// also uses as the trigger box; two objects of size zero never overlap.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float width = 0, float height = 0)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y);
        ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
        return go;
    }

    /// <summary>
    /// A prefab with an image, a trigger box of that size, a tag and its script.
    /// </summary>
    private static GameObject Prefab<T>(string name, string tag, float width, float height) where T : MonoBehaviour, new()
    {
        var prefab = Make(name, null, 0, 0, width, height);
        prefab.tag = tag;
        prefab.AddComponent<Image>();
        prefab.AddComponent<Collider2D>();
        prefab.AddComponent<T>();
        return prefab;
    }

    private static void Title()
    {
        // GlobalMethod is kept across loads, so only the first load makes it.
        if (GameObject.Find("GlobalMethod") == null)
        {
            var global = new GameObject("GlobalMethod");
            // The BGMControl child is made before GlobalMethod is added, because
            // GlobalMethod.Awake finds it by name.
            var bgm = Make("BGMControl", global.transform);
            bgm.AddComponent<AudioSource>();
            bgm.AddComponent<BGMControl>();
            // currentEnemy starts at 1, so loading Stage without select uses Boss1.
            global.AddComponent<GlobalMethod>().currentEnemy = 1;
        }

        var title = Make("TitleCanvas", null, 400, 300, 800, 600);
        var version = Make("VersionText", title.transform, 700, 20);
        version.AddComponent<Text>();
        title.AddComponent<TitleControl>().AppVerTextObject = version;
        // y drops by 50 before each button, placing Start, Gallery, Config and End at 250, 200,
        // 150 and 100.
        var y = 300;
        foreach (var button in new[] { "StartButton", "GalleryButton", "ConfigButton", "EndButton" })
        {
            Make(button, title.transform, 400, y -= 50, 200, 40).AddComponent<Image>();
        }

        // Built hidden; ButtonControl below gets references to it and to the title canvas.
        var config = Make("ConfigCanvas", null, 400, 300, 800, 600);
        // Both sliders use the 0 to 10 scale that Program checks and that BGMControl and
        // GlobalMethod multiply by 0.1 for the AudioSource.
        var bgmSlider = Make("BGMSlider", config.transform, 400, 400, 300, 20);
        bgmSlider.AddComponent<Slider>();
        bgmSlider.AddComponent<BGMSliderControl>();
        var seSlider = Make("SESlider", config.transform, 400, 300, 300, 20);
        seSlider.AddComponent<Slider>();
        seSlider.AddComponent<SESliderControl>();
        Make("BackButton", config.transform, 400, 100, 200, 40).AddComponent<Image>();
        config.SetActive(false);

        var buttons = new GameObject("ButtonControl").AddComponent<OnClickButtonControl>();
        buttons.TitleCanvas = title;
        buttons.ConfigCanvas = config;
    }

    private static void Gallery()
    {
        var gallery = Make("GalleryCanvas", null, 400, 300, 800, 600);
        gallery.AddComponent<GalleyCanvasControl>();
        for (var i = 1; i <= 3; i++)
        {
            // Image1 to Image3 sit at x 200, 400 and 600, the names that click image N looks for
            // under GalleryCanvas.
            Make("Image" + i, gallery.transform, 200 * i, 300, 160, 120).AddComponent<Image>();
        }
    }

    /// <summary>
    /// The play area is 560 x 600 at the left of an 800 x 600 screen, inside four 20-pixel walls.
    /// </summary>
    private static void Stage()
    {
        // Wall boxes are centred on their positions, so the inner edges are 580 at the top, 20 at
        // the bottom, 20 on the left and 540 on the right; with those bounds GetBossInitPos gives
        // (280, 440).
        var stageCanvas = Make("StageCanvas", null, 0, 0, 800, 600);
        var gameCanvas = Make("GameCanvas", stageCanvas.transform, 0, 0, 560, 600);
        GameObject Wall(string name, float x, float y, float width, float height)
        {
            var wall = Make(name, gameCanvas.transform, x, y, width, height);
            wall.tag = "Wall";
            wall.AddComponent<Collider2D>();
            return wall;
        }
        // Before the player, so the walls set the play area before the player reads it.
        var control = new GameObject("StageGameControl").AddComponent<StageGameControl>();
        control.TopWall = Wall("TopWall", 280, 590, 560, 20);
        control.BottomWall = Wall("BottomWall", 280, 10, 560, 20);
        control.LeftWall = Wall("LeftWall", 10, 300, 20, 600);
        control.RightWall = Wall("RightWall", 550, 300, 20, 600);

        // Layers are made in order: boss, boss bullets with Depth1 and Depth2, player, then player
        // bullets.
        Make("BossLayer", gameCanvas.transform);
        var bossBullets = Make("BossBulletsLayer", gameCanvas.transform);
        Make("Depth1", bossBullets.transform);
        Make("Depth2", bossBullets.transform);
        var playerLayer = Make("PlayerLayer", gameCanvas.transform);
        // The player starts at (280, 100), 8 by 8, centred between the side walls; its Core child
        // sits on the same spot with its image off, and the state report says core shown once it
        // is enabled.
        var player = Make("Player", playerLayer.transform, 280, 100, 8, 8);
        player.tag = "Player";
        var playerControl = player.AddComponent<PlayerControl>();
        playerControl.image = player.AddComponent<Image>();
        player.AddComponent<Collider2D>();
        playerControl.CoreObject = Make("Core", player.transform, 280, 100, 8, 8);
        playerControl.CoreObject.AddComponent<Image>().enabled = false;
        playerControl.CoreObject.AddComponent<PlayerCore>();
        Make("PlayerBulletsLayer", gameCanvas.transform);

        var bossUI = Make("BossUI", stageCanvas.transform);
        // The gauge is 500 wide near the top of the play area; GlobalMethod.DamageBoss finds it by
        // the path BossUI/HPImage.
        var hpImage = Make("HPImage", bossUI.transform, 280, 570, 500, 10);
        hpImage.AddComponent<Image>();
        hpImage.AddComponent<BossHPGageControl>();
        var texts = new GameObject("StageTexts").AddComponent<StageTextControl>();
        texts.StageText = Make("StageText", stageCanvas.transform, 680, 500).AddComponent<Text>();
        texts.TimeText = Make("TimeText", stageCanvas.transform, 680, 450).AddComponent<Text>();

        var intro = Make("IntroCanvas", null, 280, 300, 560, 600);
        intro.AddComponent<IntroCanvasControl>();
        Make("IntroText", intro.transform, 280, 300).AddComponent<Text>().text = "Press Z to start";
    }
}
