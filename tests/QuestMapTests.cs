/*
 * Plays the quests of the Jungle, Farm and FreeMode scenes and checks start spots, spawning,
 * completion, failure, rewards, saved progress and the player's hunger, health, stamina and look.
 * Boot writes the quest number under the scene's key and the scene name to PlayerPrefs before
 * starting, so the scene reads which quest to run. Tests then drive GamePlay, PlayerController and
 * PlayerHealth through Run commands. Spawned objects are counted by their Food and Respawn tags,
 * and some tests set quest fields or prefs directly between steps.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class QuestMapTests : GameTest
{
    /// <summary>
    /// FindGameObjectsWithTag returns only active objects; spawned animals carry Respawn and food
    /// carries Food.
    /// </summary>
    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);
    static Transform Player => Host.Find("Player").transform;
    static PlayerHealth Health => Get<PlayerHealth>("Player");

    /// <summary>
    /// The key defaults to Quest for Jungle; Farm and FreeMode pass their own key.
    /// </summary>
    static void Boot(string scene, int quest = 0, string key = "Quest")
    {
        PlayerPrefs.SetInt(key, quest);
        PlayerPrefs.SetString("SceneName", scene);
        Start(scene);
        Run("wait 0.1");
    }

    [Fact]
    public void QuestStart_PlacesSpawnsAndTypes()
    {
        // Seeds Random so spawn counts fall in the asserted ranges.
        Random.InitState(1);
        Boot("Jungle");
        // Quest 0 places the player at a fixed spot facing 180 degrees, with the Mate shown and
        // the Cub hidden.
        Assert.Equal(new Vector3(370.7f, 2.65f, 892.3f), Player.position);
        Assert.Equal(180, Player.eulerAngles.y, 2);
        Assert.True(Active("Mate") && !Active("Cub"));
        Run("wait 0.9");
        var food = Tagged("Food");
        var all = food.Concat(Tagged("Respawn")).Select(g => g.transform.position).ToList();
        Assert.InRange(food.Length, 15, 16);
        Assert.InRange(all.Count - food.Length, 13, 21);
        // No two spawned food or animal objects share a position.
        Assert.Equal(all.Count, all.Distinct().Count());
        // A second after spawning the OK button is still hidden; two seconds later txt_Ins matches
        // txtIns, the button is up and the game is stopped until Ok.
        Assert.Equal("Hunters are near.", Text("txt_Ins"));
        Assert.False(Active("btnOK"));
        Run("wait 2");
        Assert.Equal(Text("txtIns"), Text("txt_Ins"));
        Assert.True(Active("btnOK") && GamePlay.ins.IsGameStop);
        Run("click GamePlay.Ok");
        Assert.True(Active("pnlMain") && Active("Controls") && !GamePlay.ins.IsGameStop);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void FoodQuest_AfterCutScene_EatingRestoresAndCompletes()
    {
        Boot("Jungle", 1);
        // Quest 1 opens with a cut scene in place of the instruction panel and spawns nothing
        // until StartGame.
        Assert.True(Active("CubCutScene") && Active("Cub") && !Active("pnlIns"));
        Assert.Empty(Tagged("Respawn"));
        Run("click GamePlay.StartGame", "click GamePlay.Ok", "click PlayerController.Hunger 60", "click PlayerHealth.DamagePlayer 50",
            "click PlayerHealth.currentStamina 90", "click GamePlay.EatFood");
        Assert.NotEmpty(Tagged("Respawn"));
        // Worked: one meal lifts hunger 60 to 100, health 50 to 80 and stamina 90 to 100.
        Assert.Equal((100f, 80f, 100f), (PlayerController.ins.Hunger, Health.currentHealth, Health.currentStamina));
        Run("click GamePlay.EatFood", "wait 1");
        Assert.False(GamePlay.ins.IsComplete);
        // Only the third meal completes the quest, and the level-up panel follows within about
        // eight seconds.
        Run("click GamePlay.EatFood", "wait 8.1");
        Assert.True(Active("pnlLevelUp"));
    }

    [Fact]
    public void HuntingQuest_Completes_RatingAfterOneAward()
    {
        Boot("Jungle", 3);
        // Quest 3 asks for 3 rabbits and 2 deer.
        Assert.Equal("Rabbit icon 3 Deer icon 2", $"{Get<Image>("icon1").sprite} {Text("txtTotal1")} {Get<Image>("icon2").sprite} {Text("txtTotal2")}");
        // Limiting the spawn range to 3..4 makes SpawnEnemies add exactly three rabbits, checked
        // against the counts taken just before.
        var hunt = GamePlay.ins.quests[3];
        (hunt._Limit, hunt.Min, hunt.Max) = (true, 3, 4);
        (int, int) Spawned() => (Tagged("Respawn").Length, Tagged("Respawn").Count(g => g.name == "Rabbit(Clone)"));
        var before = Spawned();
        Run("click GamePlay.SpawnEnemies");
        Assert.Equal((before.Item1 + 3, before.Item2 + 3), Spawned());
        Assert.Empty(Host.Errors);
        // Counting 3 rabbits shows in txtCount1 but doesn't finish the quest until the 2 deer are
        // counted as well.
        Run("click GamePlay.Ok", "click GamePlay.CountEnemy1 3", "wait 0.1");
        Assert.Equal("3", Text("txtCount1"));
        Assert.False(GamePlay.ins.IsComplete);
        Run("click GamePlay.CountEnemy2 2", "wait 13.1");
        int coins = GlobalValue.TotalCoins;
        // The reward lands in 250 to 349 and matches the level-up text.
        Assert.InRange(coins, 250, 349);
        Assert.Equal(coins.ToString(), Text("txt_LvlUp"));
        // The rating panel comes first and hides the level-up and main panels; cancelling it must
        // not pay the reward a second time.
        Assert.True(Active("pnlLvlUpRate") && !Active("pnlLevelUp") && !Active("pnlMain"));
        Run("click GamePlay.CancelRate", "wait 1");
        Assert.True(Active("pnlLevelUp"));
        Assert.Equal((coins, coins.ToString()), (GlobalValue.TotalCoins, Text("txt_LvlUp")));
    }

    [Fact]
    public void OneAnimalQuest_NextLevelSavesSpot_Wraps()
    {
        // Farm progress is saved under FarmQuest.
        Boot("Farm", 0, "FarmQuest");
        Run("click GamePlay.Ok", "click GamePlay.CountEnemy1 2", "wait 13.1");
        Assert.True(Active("pnlLevelUp"));
        // NextLevel reloads Farm with quest 1 saved and keeps the spot the player was moved to.
        Run("move Player 1 2 3", "click GamePlay.NextLevel", "wait 0.1");
        Assert.Equal(("Farm", 1, 1), (SceneManager.GetActiveScene().name, GamePlay._questNo, PlayerPrefs.GetInt("FarmQuest")));
        Assert.Equal(new Vector3(1, 2, 3), Player.position);
        // Farm wraps from quest 1 back to 0.
        Run("click GamePlay.NextLevel", "wait 0.1");
        Assert.Equal((0, 0), (GamePlay._questNo, PlayerPrefs.GetInt("FarmQuest")));
    }

    [Fact]
    public void FreeMode_StartsAtOnce_SavesUnderFreeMode()
    {
        // FreeMode skips the instruction panel, and its NextLevel resets the FreeMode key while
        // leaving SnowQuest as set.
        PlayerPrefs.SetInt("SnowQuest", 1);
        Boot("FreeMode", 0, "FreeMode");
        Assert.True(Active("pnlMain") && !Active("pnlIns") && !GamePlay.ins.IsGameStop);
        PlayerPrefs.SetInt("FreeMode", 5);
        Run("click GamePlay.NextLevel", "wait 0.1");
        Assert.Equal((0, 1), (PlayerPrefs.GetInt("FreeMode"), PlayerPrefs.GetInt("SnowQuest")));
    }

    [Fact]
    public void TimeQuest_WholeSeconds_FailsOnce()
    {
        Boot("Jungle", 2);
        Run("click GamePlay.Ok");
        // 6300 frames carry the one-minute timer to 00:00; seconds never show 60 and the fail clip
        // plays once.
        var shown = Enumerable.Range(0, 6300).Select(i => { Host.Step(); return Text("txtTime"); }).ToList();
        Assert.StartsWith("01:", shown[0]);
        Assert.DoesNotContain(shown, t => t.EndsWith(":60"));
        Assert.Equal("00:00", shown.Last());
        Assert.Single(Get<AudioSource>("AudioPlayer").played, p => p.clip == "LevelFail");
        // Failing pays 50 to 74 coins.
        Assert.InRange(GlobalValue.TotalCoins, 50, 74);
        Assert.True(Active("pnlFailed"));
    }

    [Fact]
    public void Home_SavesSpotAndFacing_OnlyWhenPaused()
    {
        Boot("Jungle", 5);
        // Quest 5 starts at its own spot, not quest 0's.
        Assert.Equal(new Vector3(300, 2.65f, 800), Player.position);
        Run("click GamePlay.Pause", "click GamePlay.Home", "wait 0.1");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        PlayerPrefs.SetInt("Quest", 0);
        // Home without a pause first saves no position.
        Run("load Jungle", "move Player 365 2 885", "click GamePlay.Home", "wait 0.1");
        Assert.False(PlayerPrefs.HasKey("PosX"));
        Run("load Jungle", "move Player 365 2 885", "click GamePlay.Pause");
        // The rotation set while paused is what Home saves as facing.
        Player.rotation = Quaternion.Euler(0, 90, 0);
        // Pause drops timeScale to about 0 and Resume sets it back to 1.
        Assert.True(Active("pnlPause") && Time.timeScale < 0.001f);
        Run("click GamePlay.Resume");
        Assert.True(!Active("pnlPause") && Time.timeScale == 1);
        Run("click GamePlay.Pause", "click GamePlay.Home", "load Jungle");
        // Reloading after Pause then Home restores the saved spot and 90-degree facing in place of
        // quest 0's start spot.
        Assert.Equal(new Vector3(365, 2, 885), Player.position);
        Assert.Equal(90, Player.eulerAngles.y, 2);
    }

    [Fact]
    public void CheckRespawn_Panel_Cameras_Restart()
    {
        Boot("Jungle", 5);
        Assert.Empty(Tagged("Respawn").Concat(Tagged("Food")));
        // CheckRespawn fills an empty map with at least 13 animals and 15 foods; a second call
        // adds none.
        Run("click GamePlay.CheckRespawn");
        var counts = (Tagged("Respawn").Length, Tagged("Food").Length);
        Assert.True(counts.Item1 >= 13 && counts.Item2 >= 15);
        Run("click GamePlay.CheckRespawn");
        Assert.Equal(counts, (Tagged("Respawn").Length, Tagged("Food").Length));
        Run("click GamePlay.QuestShowHide");
        // QuestShowHide is expected to put the quest panel's animator in the QuestShowHideR state.
        Assert.Equal("QuestShowHideR", Get<Animator>("pnlQuest").currentState);
        // iCamSwitchOff shows the named camera and hides Main Camera and pnlMain; iCamSwitchOn
        // reverses it.
        Run("click GamePlay.Ok", "click GamePlay.iCamSwitchOff ViewCamera");
        Assert.True(Active("ViewCamera") && !Active("Main Camera") && !Active("pnlMain"));
        Run("click GamePlay.iCamSwitchOn ViewCamera");
        Assert.True(!Active("ViewCamera") && Active("Main Camera"));
        // Restart clears the spawned animals.
        Run("click GamePlay.Restart", "wait 0.1");
        Assert.Empty(Tagged("Respawn"));
    }

    [Fact]
    public void Hunger_HalfWhileResting_KeptForNextQuest()
    {
        Boot("Jungle");
        Run("click GamePlay.Ok", "wait 5");
        // Worked: hunger drops by 1 over 5 seconds, and the bar shows hunger over 100, so 0.99.
        Assert.Equal(99, PlayerController.ins.Hunger, 2);
        Assert.Equal(0.99f, Get<Image>("ImgHungerBar").fillAmount, 3);
        Run("click Player/Animator.Play Sleep", "wait 5");
        // Asleep it drops by 0.5 over 5 seconds, half the awake rate.
        Assert.Equal(98.5f, PlayerController.ins.Hunger, 2);
        // A hunger value set before NextLevel carries into the next quest.
        Run("click PlayerController.Hunger 40", "click GamePlay.NextLevel", "wait 0.1");
        Assert.Equal(40, PlayerController.ins.Hunger);
    }

    [Fact]
    public void Health_Regenerates_HealCaps_DeathFails()
    {
        Boot("Jungle");
        Run("click GamePlay.Ok", "click PlayerHealth.DamagePlayer 30", "click PlayerHealth.currentStamina 50", "wait 2.1");
        // Worked: 30 damage takes health to 70, and 2.1 seconds of regeneration adds 3 to both
        // health and stamina; the bars show value over 100.
        Assert.Equal((73f, 53f), (Health.currentHealth, Health.currentStamina));
        Assert.Equal((0.73f, 0.53f), (Get<Image>("ImgHealthBar").fillAmount, Get<Image>("ImgStaminaBar").fillAmount));
        // Holding LeftShift stops stamina from rising while health still goes up by 3.
        Run("key LeftShift 2.1");
        Assert.Equal((76f, 53f), (Health.currentHealth, Health.currentStamina));
        Run("click PlayerHealth.Heal 50");
        Assert.Equal(100, Health.currentHealth);
        // Lethal damage ends in the failed panel within six seconds.
        Run("click PlayerHealth.DamagePlayer 100", "wait 6");
        Assert.True(Active("pnlFailed"));
    }

    [Fact]
    public void Appearance_AppliesSavedLook()
    {
        // MeshId 1 shows Body2 and hides Body1, and MatId 2 gives Body2 the Body2 Dark material.
        GlobalValue.MeshId = GlobalValue.GlassesId = 1;
        GlobalValue.MatId = GlobalValue.HatId = 2;
        PlayerPrefs.SetFloat("Eye", 40);
        PlayerPrefs.SetFloat("LegsBackThick", 70);
        Boot("Jungle");
        Assert.True(!Active("Body1") && Active("Body2") && Active("Glasses1") && Active("Hat2"));
        Assert.Equal("Body2 Dark", Get<SkinnedMeshRenderer>("Body2").sharedMaterial.name);
        // Saved Eye goes to blend shape 0 and LegsBackThick to 12 on both bodies and the eyes, the
        // hidden Body1 included, while shape 5 stays 0.
        foreach (var part in new[] { "Body1", "Body2", "Eyes" })
        {
            var skin = Get<SkinnedMeshRenderer>(part);
            Assert.Equal((40f, 0f, 70f), (skin.GetBlendShapeWeight(0), skin.GetBlendShapeWeight(5), skin.GetBlendShapeWeight(12)));
        }
    }
}
