/*
 * Runs the example program through its text commands on the title, config and gallery screens, and
 * checks the active scene, the sounds, the slider values and objects found by name. Each test
 * instance starts the program on its own fresh data path, so saved volumes do not carry over
 * between tests.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The title, config and gallery screens, through the example's scenes and commands.
/// </summary>
public class ScreenTests
{
    /// <summary>
    /// A new folder for each instance; the config test reuses it to restart.
    /// </summary>
    private readonly string dataPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

    public ScreenTests()
    {
        Program.Start(dataPath);
    }

    private static AudioSource Music => GameObject.Find("BGMControl").GetComponent<AudioSource>();

    /// <summary>
    /// One-off sounds only: the music source is left out.
    /// </summary>
    private static string[] Sounds() => AudioSource.played.Where(s => s != Music).Select(s => s.clip.name).ToArray();

    private static float SliderValue(string name) => GameObject.Find(name).GetComponent<Slider>().value;

    [Fact]
    public void TitlePlaysItsMusicAndShowsTheVersion()
    {
        Assert.Equal("title", Music.clip.name);
        Assert.True(Music.isPlaying);
        Assert.Equal("Application Version: 1.0", GameObject.Find("VersionText").GetComponent<Text>().text);
    }

    [Fact]
    public void StartPlaysTheDecideSoundFadesThenLoadsGameHome()
    {
        // The fade is about half done at frame 60 and the load comes by frame 130; the music keeps
        // playing across the load.
        Assert.True(Program.Execute("click start"));
        Assert.Equal(new[] { "Decide" }, Sounds());
        Program.Execute("wait 60");
        Assert.Equal("TitleScene", SceneManager.GetActiveScene().name);
        Assert.InRange(GameObject.Find("TitleCanvas/FeedPanel(Clone)").GetComponent<Image>().color.a, 0.3f, 0.7f);
        Program.Execute("wait 70");
        Assert.Equal("GameHomeScene", SceneManager.GetActiveScene().name);
        Assert.Null(GameObject.Find("TitleCanvas"));
        Assert.True(Music.isPlaying);
    }

    [Fact]
    public void EndPlaysTheCancelSoundAndQuits()
    {
        Program.Execute("click end");
        Assert.Equal(new[] { "Cancel" }, Sounds());
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void ConfigSetsTheMusicLiveAndBackSavesBothVolumes()
    {
        Program.Execute("click config");
        Assert.Null(GameObject.Find("TitleCanvas"));
        Assert.Equal(5, SliderValue("BGMSlider"));
        Assert.Equal(5, SliderValue("SESlider"));
        // A slider value of 8 sets the music volume to 0.8, a tenth for each step.
        Program.Execute("slider bgm 8");
        Assert.Equal(0.8f, Music.volume, 3);
        Program.Execute("slider se 3");
        Program.Execute("click back");
        Assert.Null(GameObject.Find("ConfigCanvas"));

        // Restarting on the same data path reads back the saved volumes.
        Program.Start(dataPath);
        Assert.Equal(0.8f, Music.volume, 3);
        Program.Execute("click config");
        Assert.Equal(8, SliderValue("BGMSlider"));
        Assert.Equal(3, SliderValue("SESlider"));
        Program.Execute("click back");
        // The back button's sound plays at the saved effect volume of 0.3.
        Assert.Equal(0.3f, AudioSource.played.Last().volume, 3);
    }

    [Fact]
    public void GalleryImageLoadsItsCGSceneAndAMissingSceneStays()
    {
        Program.Execute("click gallery");
        Program.Execute("wait 130");
        Assert.Equal("GalleryScene", SceneManager.GetActiveScene().name);
        var error = new StringWriter();
        // Standard error is captured so the log for the missing CG scene can be read.
        Console.SetError(error);
        Object.FindObjectsOfType<GalleyCanvasControl>()[0].OnClickImage(4);
        Program.Execute("wait 60");
        Assert.Contains("CGScene_4", error.ToString());
        Assert.Equal("GalleryScene", SceneManager.GetActiveScene().name);

        Program.Execute("click image 2");
        Program.Execute("wait 60");
        Assert.Equal("CGScene_2", SceneManager.GetActiveScene().name);
    }
}
