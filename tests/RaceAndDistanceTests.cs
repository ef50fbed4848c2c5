/*
 * Runs the distance and race quests of the Jungle scene and checks when each completes or fails.
 * Play saves the quest number, starts Jungle and dismisses the instructions. Tests then move or
 * touch objects and wait, timing panels and messages to a tenth of a second.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceAndDistanceTests : GameTest
{
    static bool Exists(string name) => Host.Find(name) != null;

    static void Play(int quest)
    {
        PlayerPrefs.SetInt("Quest", quest);
        Start("Jungle");
        Run("wait 0.1", "click GamePlay.Ok");
    }

    [Fact]
    public void GreaterDistance_CompletesOnceFarEnough_WithoutArrow()
    {
        Play(0);
        Assert.False(Active("PointingArrow"));
        // Quest 0 completes only once the player is far enough away: z 915 is not, z 925 is, and
        // no pointing arrow is shown.
        Run("move Player 370 2.65 915", "wait 0.1");
        Assert.False(GamePlay.ins.IsComplete);
        Run("move Player 370 2.65 925", "wait 3.1");
        Assert.True(GamePlay.ins.IsComplete && Active("pnlLevelUp"));
    }

    [Fact]
    public void LessDistance_ArrowAimsAtDen_ActionMessageThenLevelUp()
    {
        Play(5);
        Assert.True(Active("PointingArrow"));
        // Quest 5's arrow points at yaw 270 toward the den; x 281 is still too far and x 277 is
        // close enough.
        Assert.Equal(270, Host.Find("Arrow").transform.eulerAngles.y, 1);
        Run("move Player 281 2.65 800", "wait 0.1");
        Assert.False(GamePlay.ins.IsComplete);
        Run("move Player 277 2.65 800", "wait 2.9");
        // The message is up at 2.9 seconds and gone by 3.1, and the level-up panel follows three
        // seconds after that.
        Assert.Equal("Your family is safe in the den.", Text("txt_Msg"));
        Assert.True(Active("pnlMsg") && !Active("pnlLevelUp"));
        Run("wait 0.2");
        Assert.False(Active("pnlMsg"));
        Run("wait 3");
        Assert.True(Active("pnlLevelUp"));
    }

    [Fact]
    public void Race_CountdownThenPlayerCrossingEveryCheckpointFirstWins()
    {
        Play(4);
        // The race has 3 checkpoints and hides the attack button.
        Assert.Equal("3", Text("txtTotalCheckpoints"));
        Assert.True(Active("imgCheckPoints") && !Active("btnAttack"));
        Assert.Equal("Ready", Text("txtRaceMsg"));
        Run("wait 6.1");
        Assert.Equal("Go. RUN!!", Text("txtRaceMsg"));
        // The countdown clip plays four times, then Go and a roar, over about six seconds.
        Assert.Equal(new[] { "Countdown", "Countdown", "Countdown", "Countdown", "Go", "CougerRoar" }, Get<AudioSource>("AudioPlayer").played.Select(p => p.clip));
        Assert.Equal("Checkpoint1", Get<MalbersAnimations.AnimalAIControl>("Rival").target.name);
        // Crossing all three checkpoints before the rival wins: WinParticles, then the player is
        // placed at RaceEnd.
        Run("touch Player Checkpoint1", "touch Player Checkpoint2");
        Assert.Equal("2", Text("txtCountCheckpoints"));
        Assert.False(Exists("LoseParticles(Clone)"));
        Run("touch Player Checkpoint3");
        Assert.True(Exists("WinParticles(Clone)"));
        Run("wait 4.6");
        Assert.Equal(Host.Find("RaceEnd").transform.position, Host.Find("Player").transform.position);
        Assert.Equal("You won the race!", Text("txt_Msg"));
        Run("wait 5.1");
        Assert.True(Active("pnlLevelUp") && !Active("pnlFailed"));
    }

    [Fact]
    public void Race_RivalFirstMakesPlayerCrossingLose()
    {
        Play(4);
        // A single checkpoint reached by the rival first is enough for the player's crossing to
        // lose.
        Run("wait 6.1", "touch Rival Checkpoint1", "touch Player Checkpoint1");
        Assert.True(Exists("LoseParticles(Clone)"));
        // The failed panel appears between 11.4 and 11.6 seconds later and pays 50 to 74 coins.
        Run("wait 11.4");
        Assert.False(Active("pnlFailed"));
        Run("wait 0.2");
        Assert.True(Active("pnlFailed") && !Active("pnlLevelUp"));
        Assert.InRange(GlobalValue.TotalCoins, 50, 74);
    }
}
