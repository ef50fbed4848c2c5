/*
 * Drives the Platform level through its end, fail, timeout, pause and restart paths and checks the
 * panels, GlobalValue fields, coins and audio each path leaves. Seeded Random.InitState calls keep
 * the random scores inside the asserted ranges. Audio is checked by counting clip names in the
 * AudioPlayer's played list.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PlatformTests : GameTest
{
    /// <summary>
    /// Counts how many times a named clip is in the played list, so a clip played twice shows as 2.
    /// </summary>
    static int Played(string clip) => Get<AudioSource>("AudioPlayer").played.Count(p => p.clip == clip);

    [Fact]
    public void EndPointLevelsUpOnceAndNextLevelOpensTheNext()
    {
        // MatId 2 is expected to give the Black body material and HatId 1 the Cap in place of
        // NoHat.
        GlobalValue.MatId = 2;
        GlobalValue.HatId = 1;
        Random.InitState(1);
        Start("Platform");
        Run("wait 1");
        Assert.True(Active("LevelItem0"));
        Assert.False(Active("LevelItem1"));
        // The timer text is two-digit minutes and seconds.
        Assert.Matches(@"^\d\d:\d\d$", Text("txtTime"));
        Assert.Equal("Black", Get<SkinnedMeshRenderer>("Body").sharedMaterial.name);
        Assert.True(Active("Cap"));
        Assert.False(Active("NoHat"));

        // Touching EndPoint twice, one second apart, must still level up only once, as the LevelUp
        // count of 1 below checks.
        Run("touch Player EndPoint", "wait 1", "touch Player EndPoint");
        Assert.False(Active("Main Camera"));
        Assert.True(Active("LevelUpCam"));
        var orbit = Get<RotateCameraAround>();
        // The orbit camera is expected to turn speed times frame time each frame.
        Assert.Equal(orbit.speed * Host.FrameTime, TurnPerFrame(orbit), 0.01f);
        Assert.Contains(Host.AllObjects, g => g.name.EndsWith("(Clone)"));
        Run("wait 9");
        // The shown score lands in 130 to 149 and equals the coin total.
        int score = int.Parse(Text("txtLevelUpScore"));
        Assert.InRange(score, 130, 149);
        Assert.Equal(score, GlobalValue.TotalCoins);
        Assert.Equal(1, Played("LevelUp"));
        Assert.True(Active("pnlLevelUp"));
        // Level 0 is even, so no rating canvas is shown.
        Assert.False(Active("CnvsRateUs"));
        Assert.False(orbit.enabled);

        // NextLevel passes through a loading scene back into Platform, with LevelNo 1 and its
        // level item shown.
        Run("click GamePlayPlatform.NextLevel", "wait 0.1");
        Assert.Contains("Scene Loading loaded", Host.Log);
        Assert.Equal("Platform", SceneManager.GetActiveScene().name);
        Assert.Equal(1, GlobalValue.LevelNo);
        Assert.True(Active("LevelItem1"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void RatingCanvasOnlyOnOddLevelsAndTheLastWrapsToTheMenu()
    {
        // Odd LevelNo 1 shows the rating canvas in place of the level-up panel; CancelRate swaps
        // them.
        GlobalValue.LevelNo = 1;
        Start("Platform");
        Run("touch Player EndPoint", "wait 9");
        Assert.True(Active("CnvsRateUs"));
        Assert.False(Active("pnlLevelUp"));
        Run("click GamePlayPlatform.CancelRate");
        Assert.False(Active("CnvsRateUs"));
        Assert.True(Active("pnlLevelUp"));

        Run("click GamePlayPlatform.NextLevel", "wait 0.1", "touch Player EndPoint", "wait 9");
        Assert.Equal(2, GlobalValue.LevelNo);
        Assert.False(Active("CnvsRateUs"));
        Assert.True(Active("pnlLevelUp"));
        // Level 2 acts as the last one here: NextLevel loads MainMenu and resets LevelNo to 0.
        Run("click GamePlayPlatform.NextLevel", "wait 0.1");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(0, GlobalValue.LevelNo);
    }

    [Fact]
    public void FailedAndTimeOutEachFailOnce()
    {
        Random.InitState(3);
        Start("Platform");
        // A failure spawns Smoke or Dust, then after a few seconds shows a score of 30 to 49.
        Run("wait 1", "click PlayerControllerPlatform.Failed", "wait 0.5");
        Assert.Contains(Host.AllObjects, g => g.name == "Smoke(Clone)" || g.name == "Dust(Clone)");
        Run("wait 3");
        int score = int.Parse(Text("txtFailScore"));
        Assert.InRange(score, 30, 49);
        Assert.Equal(score, GlobalValue.TotalCoins);
        Assert.True(Active("pnlGameOver"));

        Random.InitState(2);
        Run("click GamePlayPlatform.Restart", "wait 0.1");
        Assert.False(Active("pnlGameOver"));
        // Stepping 5000 frames runs the timer from one minute down to 00:00; no ":60" means
        // seconds are shown as 0 to 59.
        var shown = Enumerable.Range(0, 5000).Select(i => { Host.Step(); return Text("txtTime"); }).ToList();
        Assert.StartsWith("01:", shown[0]);
        Assert.DoesNotContain(shown, t => t.EndsWith(":60"));
        Assert.Equal("00:00", shown.Last());
        // The timeout fail awards a second 30 to 49 on top of the first score.
        Assert.InRange(GlobalValue.TotalCoins - score, 30, 49);
        Assert.Equal(1, Played("LevelFail"));
        Assert.True(Active("pnlGameOver"));
    }

    [Fact]
    public void PauseStopsTheClockResumeRestartsItAndVolumeIsKept()
    {
        Start("Platform");
        Run("wait 1", "click GamePlayPlatform.Pause");
        string shown = Text("txtTime");
        Run("wait 3");
        // While paused the timer text stays the same over three seconds.
        Assert.Equal(shown, Text("txtTime"));
        Assert.True(Active("pnlPause"));
        Run("click GamePlayPlatform.Resume", "wait 3");
        Assert.NotEqual(shown, Text("txtTime"));
        Assert.False(Active("pnlPause"));

        Run("set MusicSlider 0.5");
        // Worked: a slider value of 0.5 gives a music volume of 0.4.
        Assert.Equal(0.4f, Get<AudioSource>("Music").volume, 3);
        Run("click GamePlayPlatform.Restart", "wait 0.1");
        // Two Platform loads are logged, the start and the restart, and the slider keeps 0.5
        // across the reload.
        Assert.Equal(2, Host.Log.Count(l => l == "Scene Platform loaded"));
        Assert.Equal(0.5f, Get<Slider>("MusicSlider").value);
        Run("click GamePlayPlatform.Home", "wait 0.1");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
