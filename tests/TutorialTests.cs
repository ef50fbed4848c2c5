/*
 * Walks the Tutorial scene step by step and checks which hints, masks and buttons each step shows
 * and what input moves it on. The first test starts with no scene and a fresh prefs file, so the
 * tutorial opens by itself; finishing saves Tutorial as 1, and starting again on the same file
 * opens MainMenu.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : GameTest
{

    [Fact]
    public void FirstStartWalksEveryStepThenOpensTheMenu()
    {
        // A temporary file holds PlayerPrefs for this test, and the finally block removes it.
        string prefs = Path.GetTempFileName();
        try
        {
            Start(null, prefs);
            Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
            // The guide is not up at 2.9 seconds; the welcome tip is up by about seven.
            Run("wait 2.9");
            Assert.False(Active("pnlGuide"));
            Run("wait 4");
            Assert.Equal("Welcome to the wild! Let's learn the basics.", Get<Text>("txtTip").text);
            Assert.True(Active("btnNext"));

            Run("click TutorialManager.Next", "wait 1");
            // Next moves to the walking step: the joystick, its mask and the instruction panel.
            Assert.True(Active("Joystick") && Active("JoystickMask") && Active("pnlIns"));
            Assert.False(Active("pnlGuide") || Active("btnNext"));
            Assert.Equal("Drag the joystick to walk.", Get<Text>("txtIns").text);

            // Joystick input clears the mask and panel; the run button comes up 1.3 to 1.4 seconds
            // later.
            Run("axis Horizontal 1 0.1", "wait 0.02");
            Assert.False(Active("JoystickMask") || Active("pnlIns"));
            Run("wait 1.2");
            Assert.False(Active("btnRun"));
            Run("wait 0.1");
            Assert.True(Active("btnRun") && Active("RunMask"));

            // Each later step moves on by its own input: running, the attack button, touching
            // Zone, then the meat's ActionComplete.
            Run("key LeftShift", "wait 1.3");
            Assert.True(Active("btnAttack"));
            Run("button Attack", "wait 1.3");
            Assert.True(Active("Zone"));
            Run("touch Player Zone", "wait 1.3");
            Assert.True(Active("Meat"));
            Run("click Meat/TutorialEventsHandler.ActionComplete", "wait 1.3");
            Assert.True(Active("pnlName"));

            // Names under 3 characters are refused with an error and leave PlayerName empty.
            Run("click TutorialManager.EnterName");
            Assert.True(Active("txtNameError"));
            Run("set inputName ab", "click TutorialManager.EnterName");
            Assert.Equal("At least 3 characters required.", Get<Text>("txtNameError").text);
            Assert.Equal("", GlobalValue.PlayerName);
            Run("set inputName Leo", "click TutorialManager.EnterName", "wait 4");
            Assert.Equal("Leo", GlobalValue.PlayerName);
            Assert.False(Active("pnlName"));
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
        Get<TutorialManager>().tutorial[3].UiMask = null; // the attack step shows its button unmasked
        // The second joystick input must not skip past the run step.
        Run("wait 3.1", "click TutorialManager.Next", "axis Horizontal 1 0.1", "wait 0.02", "axis Horizontal 1 0.1", "wait 2");
        Assert.True(Active("btnRun"));
        Assert.False(Active("btnAttack"));
        Assert.True(Active("pnlIns") && Active("RunMask"));
        // Walking again during the run step doesn't advance it.
        Run("axis Horizontal 1 0.1", "wait 1.5");
        Assert.True(Active("pnlIns") && Active("RunMask"));
        Assert.False(Active("btnAttack"));

        Run("key LeftShift", "wait 2", "button Attack", "wait 4");
        // The zone step's tip shows in pnlGuide, not in pnlIns.
        Assert.True(Active("Zone") && Active("pnlGuide"));
        Assert.False(Active("pnlIns"));
        Assert.Equal("Walk into the glowing zone.", Get<Text>("txtTip").text);
        Assert.Empty(Host.Errors);
    }
}
