/*
 * Plays a stage of the example through commands. Each test selects a stage and enemy, loads the
 * Stage scene, then holds keys or waits for a number of frames. It checks the player, the bosses
 * and their bullets, the gauge, the texts and the sounds. Each test instance starts the program on
 * a fresh data path, and frames run at 60 a second.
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
/// A stage of the example, played through its commands and the stand-in's frames.
/// </summary>
public class StageTests
{
    public StageTests()
    {
        Program.Start(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
    }

    private static GlobalMethod Global => GlobalMethod.global;

    private static Vector3 Position(string name) => GameObject.Find(name).transform.position;

    /// <summary>
    /// Counts components on active objects only, so inactive bullets are left out.
    /// </summary>
    private static int Count<T>() where T : Object => Object.FindObjectsOfType<T>().Length;

    private static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    /// <summary>
    /// The music source is included here.
    /// </summary>
    private static string[] Sounds() => AudioSource.played.Select(s => s.clip.name).ToArray();

    private static void Play(int stage, int enemy)
    {
        Program.Execute("select " + stage + " " + enemy + " 1");
        Program.Execute("load Stage");
    }

    [Fact]
    public void StageSetsUpAndTheIntroWaitsForZThenTheTimerCounts()
    {
        // Stage 2 shows as 3, and the field runs from 20 to 580 vertically and from 20 to 540
        // horizontally.
        Play(2, 1);
        Assert.Equal("first_boss", GameObject.Find("BGMControl").GetComponent<AudioSource>().clip.name);
        Assert.Equal(new[] { 580f, 20f, 20f, 540f }, new[] { Global.GetMaxTop(), Global.GetMaxBottom(), Global.GetMaxLeft(), Global.GetMaxRight() });
        Assert.Equal(new Vector3(280, 440), Position("BossLayer/Boss1(Clone)"));
        Assert.Equal("3", Text("StageText"));

        // The intro holds play for the 60 frames until Z is pressed. After that the timer shows
        // whole seconds: 1 after 100 frames and 2 after 160.
        Program.Execute("wait 60");
        Assert.False(Global.isPlaying);
        Assert.Equal("0", Text("TimeText"));
        Program.Execute("keys Z 1");
        Assert.True(Global.isPlaying);
        Assert.Null(GameObject.Find("IntroCanvas"));
        Program.Execute("wait 100");
        Assert.Equal("1", Text("TimeText"));
        Program.Execute("wait 60");
        Assert.Equal("2", Text("TimeText"));
    }

    [Fact]
    public void ArrowsMoveThePlayerAtOneSpeedShiftSlowsAndTheWallsStop()
    {
        Play(0, 1);
        Program.Execute("keys Z 1");
        var start = Position("Player");
        // 10 frames moving right add 50, so the speed is 5 a frame.
        Program.Execute("keys RightArrow 10");
        Assert.Equal(start.x + 50, Position("Player").x, 3);
        Program.Execute("keys UpArrow RightArrow 10");
        // Moving diagonally, the 10 frames still cover 50 in total, so the speed does not grow.
        Assert.Equal(50, (Position("Player") - start - new Vector3(50, 0)).magnitude, 1);
        Assert.False(GameObject.Find("Player/Core").GetComponent<Image>().enabled);
        Program.Execute("keys LeftShift LeftArrow 3");
        // After the diagonal's x gain of 35.36, three slowed frames moving left take off only 5 in
        // total, and the core is shown after them.
        Assert.Equal(start.x + 50 + 35.36f - 5, Position("Player").x, 1);
        Assert.True(GameObject.Find("Player/Core").GetComponent<Image>().enabled);
        Program.Execute("keys LeftArrow DownArrow 100");
        // 100 frames moving down and left stop at the left and bottom walls, both at 20.
        Assert.Equal(new Vector3(20, 20), Position("Player"));
    }

    [Fact]
    public void HoldingZFiresBothShotsWhoseHitsLowerTheGauge()
    {
        Play(0, 1);
        Program.Execute("keys Z 1");
        Program.Execute("keys Z 30");
        Assert.True(Count<MainBulletControl>() > 0);
        Assert.True(Count<SubBulletControl>() > 0);
        // 30 frames of both shots bring the gauge down to between 90 and 99 percent.
        Assert.InRange(GameObject.Find("BossUI/HPImage").GetComponent<Image>().fillAmount, 0.9f, 0.99f);

        // With no boss to home in on, the sub shots fly straight.
        Object.Destroy(GameObject.Find("Boss1(Clone)"));
        Program.Execute("keys Z 40");
        Assert.Contains(Object.FindObjectsOfType<SubBulletControl>(), b => b.transform.position.y > Position("Player").y + 100);
    }

    [Fact]
    public void AnEmptyGaugeClearsOnceAndTheBossStopsFiring()
    {
        Play(0, 1);
        Program.Execute("keys Z 1");
        // 800 damage empties the gauge; the second hit must not start a second death effect.
        Global.DamageBoss(800);
        Global.DamageBoss(10);
        Assert.True(Global.gameClearFlg);
        Assert.False(Global.isPlaying);
        Assert.Equal(1, Count<GenerateDeathEffect>());
        // The shake burst already charging still goes, and a sound plays in the frame after its call.
        Program.Execute("wait 10");
        AudioSource.played.Clear();
        Program.Execute("wait 60");
        // Once the stage is cleared, 60 frames pass with no boss attack sound.
        Assert.DoesNotContain("BossAttack", Sounds());
        Assert.True(Count<DeathEffectControl>() > 0);
    }

    [Fact]
    public void AnEnemyBulletEndsTheGameButNotInTheFirstThreeSeconds()
    {
        Play(0, 1);
        Program.Execute("keys Z 1");
        var bullet = Resources.Load<GameObject>("Prefabs/Stage/Slime/NormalBullet");
        var layer = GameObject.Find("BossBulletsLayer/Depth2").transform;
        Object.Instantiate(bullet, Position("Player"), Quaternion.identity, layer);
        // Two frames in, a bullet placed on the player does nothing.
        Program.Execute("wait 2");
        Assert.True(Global.isPlaying);
        Assert.DoesNotContain("PlayerDamage", Sounds());

        // By now 193 frames, more than three seconds, have passed since Z, so the next bullet ends
        // play.
        Program.Execute("wait 190");
        Object.Instantiate(bullet, Position("Player"), Quaternion.identity, layer);
        Program.Execute("wait 1");
        Assert.False(Global.isPlaying);
        // After the hit, the player blinks between alpha 0 and 1 over the next 12 frames.
        var alphas = Enumerable.Range(0, 12).Select(i =>
        {
            Program.Execute("wait 1");
            return GameObject.Find("Player").GetComponent<Image>().color.a;
        }).ToArray();
        Assert.Contains(0f, alphas);
        Assert.Contains(1f, alphas);
        Assert.Contains("PlayerDamage", Sounds());
        Assert.True(Count<DeathEffectControl>() > 0);
    }

    [Fact]
    public void Boss1SpraysTwentyBulletsAndBurstsTwentyShakeBullets()
    {
        Play(0, 1);
        // After 10 frames there are 20 shake bullets among 40 enemy bullets; 30 frames later there
        // are 60 enemy bullets.
        Program.Execute("wait 10");
        Assert.Equal(20, Count<ShakeBulletScript>());
        Assert.Equal(40, Count<EnemyBulletControl>());
        Program.Execute("wait 30");
        Assert.Equal(60, Count<EnemyBulletControl>());
    }

    [Fact]
    public void Boss2BacksOffDashesToAWallBurstsAndRebounds()
    {
        Play(0, 2);
        // After 70 frames the boss has backed off above 480. The loop then waits up to 60 frames
        // for the 20 bullets of its wall hit.
        Program.Execute("wait 70");
        Assert.True(Position("Boss2(Clone)").y > 480);
        for (var i = 0; i < 60 && Count<EnemyBulletControl>() == 0; i++)
        {
            Program.Execute("wait 1");
        }
        Assert.Equal(20, Count<EnemyBulletControl>());
        // The rebound's first step comes in the frame of the hit.
        Assert.InRange(Position("Boss2(Clone)").y, 60, 80);
        // 15 frames of rebound carry it above 200.
        Program.Execute("wait 15");
        Assert.True(Position("Boss2(Clone)").y > 200);
    }

    [Fact]
    public void Boss3AimsArrowsAtThePlayerAndItsUpwardShotsFallBack()
    {
        Play(0, 3);
        Program.Execute("wait 1");
        // The first FallBullet is taken after one frame, while it is still rising.
        var upward = Object.FindObjectsOfType<FallBullet>()[0].gameObject;
        Program.Execute("keys Z 1");
        Program.Execute("keys RightArrow 20");
        Program.Execute("wait 7");
        var boss = Position("Boss3(Clone)");
        var aim = (Position("Player") - boss).normalized;
        // After the player moved right for 20 frames, the newest arrow is taken as the one nearest
        // the boss. Its direction from the boss must match the boss-to-player direction to two
        // decimals.
        var newest = Object.FindObjectsOfType<EnemyBulletControl>().Where(b => b.gameObject.name == "ArrowBullet(Clone)")
            .OrderBy(b => (b.transform.position - boss).magnitude).First();
        var direction = (newest.transform.position - boss).normalized;
        Assert.Equal(aim.x, direction.x, 2);
        Assert.Equal(aim.y, direction.y, 2);

        Assert.True(upward.transform.position.y > 440);
        // It starts above 440 and is below 440 after 330 frames.
        Program.Execute("wait 330");
        Assert.True(upward.transform.position.y < 440);
        // Reused from the pool, it falls back again, with one FallBullet.
        Program.Execute("wait 530");
        var falls = Object.FindObjectsOfType<FallBullet>();
        // Each FallBullet sitting on a distinct object shows that reuse did not add a second one.
        Assert.Equal(falls.Length, falls.Select(f => f.gameObject).Distinct().Count());
        Assert.True(upward.transform.position.y < 440);
    }

    [Fact]
    public void RRestartsTheStageAndTGoesHomeAfterTheFade()
    {
        Play(0, 1);
        Program.Execute("keys Z 1");
        Program.Execute("keys R 1");
        // R stops play at once. The intro canvas is gone at frame 60, and the rebuilt Stage scene
        // has it again by frame 130.
        Assert.False(Global.isPlaying);
        Program.Execute("wait 60");
        Assert.Null(GameObject.Find("IntroCanvas"));
        Program.Execute("wait 70");
        Assert.Equal("Stage", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("IntroCanvas"));
        Program.Execute("keys T 1");
        // T loads the home scene within 130 frames.
        Program.Execute("wait 130");
        Assert.Equal("GameHomeScene", SceneManager.GetActiveScene().name);
    }
}
