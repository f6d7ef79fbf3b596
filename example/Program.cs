// The host's part of the engine: it reads typed commands standing for the mouse and keyboard, steps
// frames and prints what the screen would show and the speakers would play.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Printed once at startup and again in place of the state whenever Execute returns false, so a
    /// mistyped or inapplicable command shows the command list.
    /// </summary>
    private const string HELP = "commands, one a line:\n"
        + "  click start|gallery|config|end|back    click image N    slider bgm|se V (0 to 10)\n"
        + "  keys KEY... N (hold for N frames; Z R T UpArrow DownArrow LeftArrow RightArrow LeftShift)\n"
        + "  wait N    load SCENE    select STAGE ENEMY DIFFICULTY (then load Stage; ENEMY 1 to 3)";

    /// <summary>
    /// Keys are the words after click; Execute also makes an object name from each key by
    /// capitalising it and adding Button, so config must find ConfigButton before its action runs.
    /// </summary>
    private static readonly Dictionary<string, Action<OnClickButtonControl>> buttons = new Dictionary<string, Action<OnClickButtonControl>>
    {
        ["start"] = b => b.OnClickStartButton(),
        ["gallery"] = b => b.OnClickGalleryButton(),
        ["config"] = b => b.OnClickConfigButton(),
        ["end"] = b => b.OnClickEndButton(),
        ["back"] = b => b.OnClickBackButton(),
    };

    public static void Main()
    {
        // Settings live in a SaveData folder under the working directory; GlobalMethod reads and
        // writes its volume.txt there through Application.persistentDataPath.
        Start(Path.Combine(Directory.GetCurrentDirectory(), "SaveData"));
        Console.WriteLine(HELP);
        Console.WriteLine(State());
        string line;
        // Input ends at the end of the stream or once Application.quitRequested is set, whichever
        // comes first; each line is answered with the state or the help.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Execute(line) ? State() : HELP);
        }
    }

    /// <summary>
    /// Starts the application: settings under dataPath, the assets and scenes, then TitleScene.
    /// </summary>
    public static void Start(string dataPath)
    {
        // With the invariant culture, numbers typed in commands such as slider bgm 7.5 parse with
        // a dot, and positions and volumes print the same way on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Emptying the world first lets Start be called again for a fresh run with the same random
        // seed and frame count.
        Engine.Reset();
        Application.version = "1.0";
        Application.quitRequested = false;
        Application.persistentDataPath = dataPath;
        Directory.CreateDirectory(dataPath);
        Scenes.Register();
        Load("TitleScene");
    }

    /// <summary>
    /// Loads at the end of one frame; the next wakes and starts the scene.
    /// </summary>
    private static void Load(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
        // The first step builds the scene in its end of frame; the second wakes the new objects
        // and runs their Start, so after Load the frame count is two higher.
        Engine.Step(2);
    }

    /// <summary>
    /// Runs one command; false when it is not understood or has nothing to act on here.
    /// </summary>
    public static bool Execute(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A single word is never a command, even a known one such as wait without a count, and
        // neither is an empty line.
        if (words.Length < 2)
        {
            return false;
        }
        int number;
        switch (words[0])
        {
            // For example, gallery gives GalleryButton; when Find returns nothing, as for
            // StartButton outside TitleScene, nothing is clicked.
            case "click" when words.Length == 2 && buttons.ContainsKey(words[1]):
                var button = char.ToUpper(words[1][0]) + words[1].Substring(1) + "Button";
                if (GameObject.Find(button) == null)
                {
                    return false;
                }
                // TitleScene builds one OnClickButtonControl, on ButtonControl, holding both
                // canvases; the first one found receives the call.
                buttons[words[1]](Object.FindObjectsOfType<OnClickButtonControl>()[0]);
                break;
            // GalleryScene has only Image1 to Image3, so click image 4, or a click outside the
            // gallery, fails.
            case "click" when words.Length == 3 && words[1] == "image" && int.TryParse(words[2], out number):
                if (GameObject.Find("GalleryCanvas/Image" + number) == null)
                {
                    return false;
                }
                Object.FindObjectsOfType<GalleyCanvasControl>()[0].OnClickImage(number);
                break;
            // The 0 to 10 range is checked before the lookup; bgm and se become BGMSlider and
            // SESlider, the two sliders on the config canvas.
            case "slider" when words.Length == 3 && float.TryParse(words[2], out var value) && value >= 0 && value <= 10:
                var slider = GameObject.Find(words[1].ToUpper() + "Slider");
                if (slider == null)
                {
                    return false;
                }
                slider.GetComponent<Slider>().value = value;
                break;
            // The last word is the frame count and every word between is a KeyCode name matched
            // without case: keys z leftshift 30 holds Z and LeftShift for 30 frames, while keys 30
            // holds nothing and only waits.
            case "keys" when int.TryParse(words[^1], out number):
                var keys = new List<KeyCode>();
                foreach (var word in words.Skip(1).SkipLast(1))
                {
                    // One unknown name fails the whole command before any key is held or a frame
                    // passes.
                    if (!Enum.TryParse(word, true, out KeyCode key))
                    {
                        return false;
                    }
                    keys.Add(key);
                }
                Input.held.UnionWith(keys);
                Engine.Step(number);
                // Releasing afterwards means the next command starts with no key down.
                Input.held.Clear();
                return true;
            // A count of zero or less steps no frames but still reports the state.
            case "wait" when int.TryParse(words[1], out number):
                Engine.Step(number);
                return true;
            // Stage and difficulty may be any integers; the enemy must name one of the Boss1 to
            // Boss3 prefabs. No frame passes, and only a later load of Stage uses the values.
            case "select" when words.Length == 4 && words.Skip(1).All(w => int.TryParse(w, out number)) && int.Parse(words[2]) is >= 1 and <= 3:
                // As the home scene would choose them, from the three bosses.
                GlobalMethod.global.currentStage = int.Parse(words[1]);
                GlobalMethod.global.currentEnemy = int.Parse(words[2]);
                GlobalMethod.global.currentDifficulty = int.Parse(words[3]);
                return true;
            // Any name is passed on; the registered scenes are TitleScene, Stage, GalleryScene,
            // GameHomeScene and CGScene_1 to CGScene_3.
            case "load":
                Load(words[1]);
                return true;
            default:
                return false;
        }
        // A click or a slide takes effect in the frame that follows.
        Engine.Step();
        return true;
    }

    /// <summary>
    /// What the screen shows and the speakers play since the last command.
    /// </summary>
    public static string State()
    {
        // Frames are counted in sixtieths of a second of game time, so Time.time 0.5 prints frame
        // 30.
        var lines = new List<string> { "scene " + SceneManager.GetActiveScene().name + ", frame " + Math.Round(Time.time * 60) };
        // Only names ending in Canvas or Button or starting with Image are listed, in the order
        // FindObjectsOfType gives them; HPImage and the walls are left out.
        var shown = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject.name).Where(n => n.EndsWith("Canvas") || n.EndsWith("Button") || n.StartsWith("Image"));
        lines.Add("shown: " + string.Join(", ", shown));
        // BGMControl is a child of GlobalMethod, which the first TitleScene build makes and later
        // loads keep, so it is found in every scene.
        var music = GameObject.Find("BGMControl").GetComponent<AudioSource>();
        lines.Add("music: " + music.clip?.name + ", volume " + music.volume + (music.isPlaying ? ", playing" : ", stopped"));
        // Every source that played since the last report, except the music, is counted by clip and
        // volume, so two Decide sounds at one volume print as one line ending in 2 times.
        foreach (var sounds in AudioSource.played.Where(s => s != music).GroupBy(s => s.clip.name + ", volume " + s.volume))
        {
            lines.Add("sound: " + sounds.Key + (sounds.Count() > 1 ? ", " + sounds.Count() + " times" : ""));
        }
        AudioSource.played.Clear();
        foreach (var slider in Object.FindObjectsOfType<Slider>())
        {
            lines.Add("slider: " + slider.gameObject.name + " " + slider.value);
        }
        foreach (var text in Object.FindObjectsOfType<Text>())
        {
            lines.Add("text: " + text.gameObject.name + " \"" + text.text + "\"");
        }
        var player = GameObject.Find("Player");
        // Player is built only by the Stage scene, so this block appears only there.
        if (player != null)
        {
            var global = GlobalMethod.global;
            // Clones take the prefab name plus (Clone), so enemy 2 gives Boss2(Clone); while no
            // such object exists, its position prints empty.
            var boss = GameObject.Find("Boss" + global.GetCurrentEnemy() + "(Clone)");
            lines.Add("stage: playing " + global.isPlaying + ", clear " + global.gameClearFlg
                + ", player " + player.transform.position + (GameObject.Find("Player/Core").GetComponent<Image>().enabled ? " core shown" : "")
                + ", boss " + boss?.transform.position + ", HP gauge " + GameObject.Find("BossUI/HPImage").GetComponent<Image>().fillAmount.ToString("0.000")
                + ", player bullets " + (Object.FindObjectsOfType<MainBulletControl>().Length + Object.FindObjectsOfType<SubBulletControl>().Length)
                + ", enemy bullets " + Object.FindObjectsOfType<EnemyBulletControl>().Length
                + ", bursts " + Object.FindObjectsOfType<DeathEffectControl>().Length);
            // What the player would see coming: enemy bullets within 100 pixels.
            var near = Object.FindObjectsOfType<EnemyBulletControl>().Select(b => b.transform.position)
                .Where(p => (p - player.transform.position).magnitude < 100);
            // The limit is strict, so a bullet exactly 100 pixels away is not listed.
            lines.Add("near: " + string.Join(" ", near));
        }
        if (Application.quitRequested)
        {
            lines.Add("the game has quit");
        }
        return string.Join("\n", lines);
    }
}
