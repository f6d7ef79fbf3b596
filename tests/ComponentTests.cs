/*
 * Checks single game components without loading a scene. Each test builds a bare object, sets the
 * component's fields, steps the engine a given number of frames, then reads position, rotation,
 * scale, sprite or Image alpha. Time runs at 60 frames a second, so a field given in seconds maps
 * to frames that way.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Components that need no scene, each on an object stepped frame by frame.
/// </summary>
public class ComponentTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so Engine.Reset clears the shared world before
    /// every test.
    /// </summary>
    public ComponentTests()
    {
        Engine.Reset();
    }

    /// <summary>
    /// The object is named after T, which the Find checks rely on. It gets its Image before T is
    /// added, so T finds the Image whenever it looks.
    /// </summary>
    private static T Make<T>(float x = 0, float y = 0) where T : MonoBehaviour, new()
    {
        var go = new GameObject(typeof(T).Name);
        go.transform.position = new Vector3(x, y);
        go.AddComponent<Image>();
        return go.AddComponent<T>();
    }

    [Fact]
    public void BoundBulletSplitsInTwoInwardAfterItsGrace()
    {
        // The GlobalMethod gets a child BGMControl holding an AudioSource and a temp data path.
        // One Step wakes it before InitMaxPos sets the field's bounds.
        var global = new GameObject("GlobalMethod");
        new GameObject("BGMControl").AddComponent<AudioSource>().transform.parent = global.transform;
        Application.persistentDataPath = Path.GetTempPath();
        global.AddComponent<GlobalMethod>();
        Engine.Step();
        GlobalMethod.global.InitMaxPos(100, 0, 0, 100);
        var bullet = Make<BoundBulletControl>(150, 50);
        bullet.count = 2;
        var children = new List<(Vector3 dir, int count)>();
        // Splits are captured here rather than spawned, keeping each child's direction and count.
        bullet.mGenerateBulletAct = (pos, dir, count) => children.Add((dir, count));

        // Nothing splits in the first 30 frames. By frame 70 there are two children, each with
        // count 3 from the parent's 2, both heading toward smaller x, and the parent is inactive.
        Engine.Step(30);
        Assert.Empty(children);
        Engine.Step(40);
        Assert.Equal(2, children.Count);
        Assert.All(children, c => Assert.Equal(3, c.count));
        Assert.All(children, c => Assert.True(c.dir.x < 0));
        Assert.False(bullet.gameObject.activeSelf);
    }

    [Fact]
    public void BlockBulletSplitsOnceWhenPlayerShotsEmptyItsHp()
    {
        var block = Make<BlockBulletControl>(0, 500);
        block.blockHp = 3;
        block.gameObject.AddComponent<Collider2D>();
        ((RectTransform)block.transform).sizeDelta = new Vector2(40, 40);
        var splits = 0;
        block.GenerateBullets = pos => splits++;
        var shot = Make<MainBulletControl>(0, 400);
        shot.gameObject.tag = "PlayerBullet";
        shot.gameObject.AddComponent<Collider2D>();
        ((RectTransform)shot.transform).sizeDelta = new Vector2(10, 10);
        shot.SetParam(new Vector2(0, 1), 2);

        // The first shot, moving up from 400 toward the block at 500, is spent on its hit with no
        // split. The same shot, reactivated and put back, then brings exactly one split, and the
        // block goes inactive.
        Engine.Step(10);
        Assert.False(shot.gameObject.activeSelf);
        Assert.Equal(0, splits);
        shot.gameObject.SetActive(true);
        shot.transform.position = new Vector3(0, 400);
        Engine.Step(10);
        Assert.Equal(1, splits);
        Assert.False(block.gameObject.activeSelf);
    }

    [Fact]
    public void FeedInEndsTransparent()
    {
        var feed = Make<FeedIn>();
        feed.StartCoroutine(feed.FeedInCoroutine(51));
        // After 3 frames the alpha is partway; by frame 8 it is exactly 0.
        Engine.Step(3);
        Assert.InRange(feed.GetComponent<Image>().color.a, 0.01f, 0.99f);
        Engine.Step(5);
        Assert.Equal(0, feed.GetComponent<Image>().color.a);
    }

    [Fact]
    public void FlashingImageStaysBetweenHalfAndFullAlpha()
    {
        var flashing = Make<FlashingImage>();
        flashing.speed = 5;
        var alphas = new List<float>();
        for (var i = 0; i < 120; i++)
        {
            Engine.Step();
            alphas.Add(flashing.GetComponent<Image>().color.a);
        }
        // Over 120 frames at speed 5 the alpha must reach both ends of the 0.5 to 1 band.
        Assert.All(alphas, a => Assert.InRange(a, 0.5f, 1f));
        Assert.True(alphas.Max() > 0.99f);
        Assert.True(alphas.Min() < 0.51f);
    }

    [Fact]
    public void RotateImageTurnsSpeedDegreesAFrame()
    {
        var rotate = Make<RotateImage>();
        rotate.speed = 2;
        Engine.Step(10);
        Assert.Equal(20, rotate.transform.rotation.eulerAngles.z, 3);
    }

    [Fact]
    public void ImageControlCyclesSpritesAndRotates()
    {
        var control = Make<ImageControl>();
        var first = new Sprite();
        var second = new Sprite();
        control.imageList = new List<Sprite> { first, second };
        // Half a second is 30 frames. The first sprite shows from frame 1, the second by frame 33
        // and the first again by frame 63. By then the angle is 63 frames times 3 degrees, 189.
        control.switchImageTime = 0.5f;
        control.rotaSpeed = 3;
        Engine.Step();
        Assert.Same(first, control.GetComponent<Image>().sprite);
        Engine.Step(32);
        Assert.Same(second, control.GetComponent<Image>().sprite);
        Engine.Step(30);
        Assert.Same(first, control.GetComponent<Image>().sprite);
        Assert.Equal(63 * 3, control.transform.rotation.eulerAngles.z, 3);
    }

    [Fact]
    public void BossImageMoveRisesAndComesBack()
    {
        var move = Make<BossImageMove>(0, 100);
        // About 8 higher after 63 frames, and back at 100 after 126.
        Engine.Step(63);
        Assert.InRange(move.transform.position.y, 107, 109);
        Engine.Step(63);
        Assert.InRange(move.transform.position.y, 99.9f, 100.1f);
    }

    [Fact]
    public void AutoFallSpeedsUp()
    {
        var fall = Make<AutoFall>(0, 500);
        Engine.Step(100);
        Assert.InRange(fall.transform.position.y, 500 - 131, 500 - 129);
    }

    [Fact]
    public void SwitchCaractorImageBlinksForASecondThenShows()
    {
        var standing = new Sprite();
        Resources.Add("Images/Standing/standing_2", standing);
        var image = Make<SwitchCaractorImage>();
        // The sprite and the zero alpha are set as soon as the coroutine starts, before any frame.
        // After 65 frames, just over a second, alpha is 1.
        image.StartCoroutine(image.SwitchImage(2));
        Assert.Same(standing, image.GetComponent<Image>().sprite);
        Assert.Equal(0, image.GetComponent<Image>().color.a);
        Engine.Step(65);
        Assert.Equal(1, image.GetComponent<Image>().color.a);
    }

    [Fact]
    public void TentaclesBarSlidesOutBackAndIsDestroyed()
    {
        var bar = Make<TentaclesBarControl>();
        bar.transform.localPosition = new Vector3(400, 0);
        bar.StartCoroutine(bar.MoveTentacles(bar.transform.localPosition, false));
        // From x 400 the bar is near 200 after 40 frames, moves back past 200 by frame 160, and is
        // gone by frame 200.
        Engine.Step(40);
        Assert.InRange(bar.transform.localPosition.x, 194, 200);
        Engine.Step(120);
        Assert.True(bar.transform.localPosition.x > 200);
        Engine.Step(40);
        Assert.Null(GameObject.Find("TentaclesBarControl"));
    }

    [Fact]
    public void WindowShakeMovesTheGameCanvasThenPutsItBack()
    {
        var canvas = new GameObject("GameCanvas");
        canvas.transform.parent = new GameObject("StageCanvas").transform;
        canvas.transform.localPosition = new Vector3(10, 20);
        var shake = canvas.AddComponent<WindowShake>();
        shake.StartCoroutine(shake.EarthShake(5, 0.5f));
        // After 10 frames x has left its start of 10 but stays within the amplitude 5. By frame 40
        // both coordinates are back and the shake has removed itself.
        Engine.Step(10);
        var moved = canvas.transform.localPosition;
        Assert.InRange(moved.x, 5, 15);
        Assert.NotEqual(10, moved.x);
        Engine.Step(30);
        Assert.Equal(10, canvas.transform.localPosition.x);
        Assert.Equal(20, canvas.transform.localPosition.y);
        Assert.Null(canvas.GetComponent<WindowShake>());
    }

    [Fact]
    public void BulletHitEffectGrowsFadesAndGoes()
    {
        var effect = Make<BulletHitEffectControl>();
        // At frame 13 scale and alpha are both near half; by frame 28 the object is destroyed.
        Engine.Step(13);
        Assert.InRange(effect.transform.localScale.x, 0.4f, 0.6f);
        Assert.InRange(effect.GetComponent<Image>().color.a, 0.4f, 0.6f);
        Engine.Step(15);
        Assert.Null(GameObject.Find("BulletHitEffectControl"));
    }
}
