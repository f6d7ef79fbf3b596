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
        foreach (var se in new[] { "Decide", "Cancel", "BossAttack", "Burst", "PlayerDamage" })
        {
            var prefab = new GameObject(se + "SE");
            prefab.AddComponent<AudioSource>().clip = new AudioClip(se);
            prefab.AddComponent<SEControl>();
            prefab.AddComponent<AutoDestroy>().destroyTime = 1;
            Resources.Add("Prefabs/SE/" + se, prefab);
        }
        var feedPanel = Make("FeedPanel", null, 0, 0, 800, 600);
        feedPanel.AddComponent<Image>().color = new Color(0, 0, 0, 0);
        feedPanel.AddComponent<FeedOut>();
        Resources.Add("Prefabs/FeedPanel", feedPanel);
        foreach (var clip in new[] { "title", "first_boss", "second_boss" })
        {
            Resources.Add("BGM/" + clip, new AudioClip(clip));
        }

        SceneManager.builders["TitleScene"] = Title;
        SceneManager.builders["GalleryScene"] = Gallery;
        SceneManager.builders["GameHomeScene"] = () => { };
        for (var i = 1; i <= 3; i++)
        {
            // CG scenes are art only: blank placeholders.
            SceneManager.builders["CGScene_" + i] = () => { };
        }
    }

    public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float width = 0, float height = 0)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y);
        ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
        return go;
    }

    private static void Title()
    {
        // GlobalMethod is kept across loads, so only the first load makes it.
        if (GameObject.Find("GlobalMethod") == null)
        {
            var global = new GameObject("GlobalMethod");
            var bgm = Make("BGMControl", global.transform);
            bgm.AddComponent<AudioSource>();
            bgm.AddComponent<BGMControl>();
            global.AddComponent<GlobalMethod>().currentEnemy = 1;
        }

        var title = Make("TitleCanvas", null, 400, 300, 800, 600);
        var version = Make("VersionText", title.transform, 700, 20);
        version.AddComponent<Text>();
        title.AddComponent<TitleControl>().AppVerTextObject = version;
        var y = 300;
        foreach (var button in new[] { "StartButton", "GalleryButton", "ConfigButton", "EndButton" })
        {
            Make(button, title.transform, 400, y -= 50, 200, 40).AddComponent<Image>();
        }

        var config = Make("ConfigCanvas", null, 400, 300, 800, 600);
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
            Make("Image" + i, gallery.transform, 200 * i, 300, 160, 120).AddComponent<Image>();
        }
    }
}
