using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : GameTest
{
    static bool Shown(string name) => Host.Find(name).activeInHierarchy;

    [Fact]
    public void FirstStartWalksEveryStepThenOpensTheMenu()
    {
        string prefs = Path.GetTempFileName();
        try
        {
            Start(null, prefs);
            Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
            Run("wait 2.9");
            Assert.False(Shown("pnlGuide"));
            Run("wait 4");
            Assert.Equal("Welcome to the wild! Let's learn the basics.", Get<Text>("txtTip").text);
            Assert.True(Shown("btnNext"));

            Run("click TutorialManager.Next", "wait 1");
            Assert.True(Shown("Joystick") && Shown("JoystickMask") && Shown("pnlIns"));
            Assert.False(Shown("pnlGuide") || Shown("btnNext"));
            Assert.Equal("Drag the joystick to walk.", Get<Text>("txtIns").text);

            Run("axis Horizontal 1 0.1", "wait 0.02");
            Assert.False(Shown("JoystickMask") || Shown("pnlIns"));
            Run("wait 1.2");
            Assert.False(Shown("btnRun"));
            Run("wait 0.1");
            Assert.True(Shown("btnRun") && Shown("RunMask"));

            Run("key LeftShift", "wait 1.3");
            Assert.True(Shown("btnAttack"));
            Run("button Attack", "wait 1.3");
            Assert.True(Shown("Zone"));
            Run("touch Player Zone", "wait 1.3");
            Assert.True(Shown("Meat"));
            Run("click Meat/TutorialEventsHandler.ActionComplete", "wait 1.3");
            Assert.True(Shown("pnlName"));

            Run("click TutorialManager.EnterName");
            Assert.True(Shown("txtNameError"));
            Run("set inputName ab", "click TutorialManager.EnterName");
            Assert.Equal("At least 3 characters required.", Get<Text>("txtNameError").text);
            Assert.Equal("", GlobalValue.PlayerName);
            Run("set inputName Leo", "click TutorialManager.EnterName", "wait 4");
            Assert.Equal("Leo", GlobalValue.PlayerName);
            Assert.False(Shown("pnlName"));
            Assert.Equal("Well done! You are ready for the wild.", Get<Text>("txtTip").text);
            Assert.Empty(Host.Errors);

            Run("click TutorialManager.Next", "wait 0.1");
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
            Host.Reset();
            Start(null, prefs);
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        }
        finally { File.Delete(prefs); }
    }

    [Fact]
    public void ClearStepsAdvanceOnceAndTipsWithoutUiGoToTheGuide()
    {
        Start("Tutorial");
        Run("wait 3.1", "click TutorialManager.Next", "axis Horizontal 1 0.1", "wait 0.02", "axis Horizontal 1 0.1", "wait 2");
        Assert.True(Shown("btnRun"));
        Assert.False(Shown("btnAttack"));
        Assert.True(Shown("pnlIns") && Shown("RunMask"));
        Run("axis Horizontal 1 0.1", "wait 1.5");
        Assert.True(Shown("pnlIns") && Shown("RunMask"));
        Assert.False(Shown("btnAttack"));

        Run("key LeftShift", "wait 2", "button Attack", "wait 4");
        Assert.True(Shown("Zone") && Shown("pnlGuide"));
        Assert.False(Shown("pnlIns"));
        Assert.Equal("Walk into the glowing zone.", Get<Text>("txtTip").text);
        Assert.Empty(Host.Errors);
    }
}
