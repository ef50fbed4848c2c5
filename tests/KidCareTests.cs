/*
 * Drives the kid-care scene through its commands: the first-run tutorial, dragging items onto the
 * food and toys zones, and the stock counts and bars that follow. Stock and the tutorial flag
 * persist in PlayerPrefs, so one test restarts on the same file to check they survive.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class KidCareTests : GameTest
{
    static KidCareSystem Care => Get<KidCareSystem>();

    [Fact]
    public void CareTutorialFeedsDrinksAndPlaysThenStaysDoneAfterRestart()
    {
        // A fresh temporary prefs file makes the first start run the tutorial; it is deleted in
        // finally.
        string prefs = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        try
        {
            Start("KidCare", prefs);
            Assert.False(Care.MainCanvas.activeSelf);
            Assert.Equal(Care.instructions[0], Care.GuidePnl.GetComponentInChildren<Text>().text);
            Assert.True(Care.HandIcons[0].activeSelf);

            Run("click KidCareSystem.initiateTutorial", "mouse down Bones", "mouse drag Bones 640 360");
            // Dragging to the screen centre puts Bones at this world point; after release and two
            // seconds it settles back at (-1.5, -3, 0).
            Assert.True(Vector3.Distance(new Vector3(-0.3f, -0.6f, -2), Host.Find("Bones").transform.position) < 0.001f);
            Run("mouse up Bones", "wait 2");
            Assert.True(Vector3.Distance(new Vector3(-1.5f, -3, 0), Host.Find("Bones").transform.position) < 0.01f);

            Run("mouse down Cake", "touch Cake ForFood", "wait 0.1");
            Assert.True(Get<Animator>("Kid").GetBool("Eat"));
            Run("wait 2");
            // One cake fills hunger to 0.5 and leaves 1 cake; the guide moves on to instruction 2.
            Assert.Equal(0.5f, Care.Hunger.fillAmount);
            Assert.Equal("1", Care.CakeLeft.text);
            Assert.Equal(Care.instructions[2], Care.GuidePnl.GetComponentInChildren<Text>().text);

            Run("touch Milk ForToys", "wait 2", "touch Toy ForToys", "wait 5");
            Assert.True(Care.MainCanvas.activeSelf);
            Assert.False(Care.GuidePnl.activeSelf);
            // Finishing the toy step shows the main canvas, hides the guide and stores Care as 1,
            // so the restart below skips the tutorial and keeps the cake count.
            Assert.Equal(1, PlayerPrefs.GetInt("Care"));

            Host.Reset();
            Start("KidCare", prefs);
            Assert.Equal("1", Care.CakeLeft.text);
            Assert.True(Care.MainCanvas.activeSelf);
            Assert.False(Care.GuidePnl.activeSelf);
            Assert.Empty(Host.Errors);
        }
        finally { File.Delete(prefs); }
    }

    [Fact]
    public void MilkIsTakenOnlyOnTheToysZoneAndAFixedItemKeepsItsSortingOrder()
    {
        Start("KidCare");
        // Even a fixed item has its sorting order raised by one while held and restored on
        // release.
        Get<DragDropScript>("Cake").Draggable = false;
        var cake = Get<SpriteRenderer>("Cake");
        cake.sortingOrder = 1;
        Run("mouse down Cake");
        Assert.Equal(2, cake.sortingOrder);
        Run("mouse up Cake");
        Assert.Equal(1, cake.sortingOrder);
        // Milk dropped on the food zone is not used; only the toys zone takes one and sets thirst
        // to 0.5.
        Run("touch Milk ForFood", "wait 2");
        Assert.Equal("2", Care.MilkLeft.text);
        Assert.Equal(1f, Care.Thirst.fillAmount);
        Run("touch Milk ForToys", "wait 2");
        Assert.Equal("1", Care.MilkLeft.text);
        Assert.Equal(0.5f, Care.Thirst.fillAmount);
    }

    [Fact]
    public void EmptyStockShowsItsMarkerAndRewardsRefillOnlyKnownIds()
    {
        Start("KidCare");
        PlayerPrefs.SetInt("Toy", 0);
        Care.UpdateStats();
        Run("mouse down Toy");
        // With the toy stock at 0, pressing a toy shows the empty marker, the stock's first child.
        Assert.True(Care.ToysLeft.transform.GetChild(0).gameObject.activeSelf);
        Run("mouse up Toy", "touch Toy ForToys", "wait 3");
        Assert.Equal(1f, Care.Mood.fillAmount);
        Assert.Equal("0", Care.ToysLeft.text);

        // Reward id 7 matches no item, so every count stays as it was and no Cake key is written.
        Run("click KidCareSystem.GiveReward 7");
        Assert.Equal(new[] { "2", "2", "2", "0" }, new[] { Care.CakeLeft.text, Care.BonesLeft.text, Care.MilkLeft.text, Care.ToysLeft.text });
        Assert.False(PlayerPrefs.HasKey("Cake"));
        // Id 3 refills toys to 4, saves it and hides the empty marker.
        Run("click KidCareSystem.watchVideoToGetItems 3");
        Assert.Equal("4", Care.ToysLeft.text);
        Assert.Equal(4, PlayerPrefs.GetInt("Toy"));
        Assert.False(Care.ToysLeft.transform.GetChild(0).gameObject.activeSelf);
    }
}
