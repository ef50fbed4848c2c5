/*
 * Checks that a player's look and health in the Multiplayer scene reach both the local Player copy
 * and its OtherPlayer copy. Each test sets saved choices, starts the scene, drives it with Run
 * commands and asserts on objects found by copy prefix plus part name. The second test calls the
 * Customize RPC directly to feed it mesh ids and blend shape weights.
 */
using MalbersAnimations;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MultiplayerTests : GameTest
{
    /// <summary>
    /// Object names are the copy prefix plus a part name, so Part("OtherPlayerHead") reads the
    /// remote copy's head renderer.
    /// </summary>
    static SkinnedMeshRenderer Part(string name) => Host.Find(name).GetComponent<SkinnedMeshRenderer>();

    [Fact]
    public void LookDamageHealRegenAndDeathReachBothCopies()
    {
        // MeshId 1 is expected to show Body1 and hide Body0, MatId 2 to give material Fur2, and
        // HatId 2 to swap Hat0 for Hat2 on both copies.
        GlobalValue.MeshId = 1;
        GlobalValue.MatId = 2;
        GlobalValue.GlassesId = 1;
        GlobalValue.HatId = 2;
        // The saved Ears value is expected to show as blend shape 3 on each copy's head.
        PlayerPrefs.SetFloat("Ears", 40);
        Start("Multiplayer");
        Run("wait 0.1");
        foreach (var p in new[] { "Player", "OtherPlayer" })
        {
            Assert.Equal("Fur2", Part(p + "Body1").sharedMaterial.name);
            Assert.True(Host.Find(p + "Body1").activeSelf && Host.Find(p + "Tail1").activeSelf);
            Assert.False(Host.Find(p + "Body0").activeSelf || Host.Find(p + "Hat0").activeSelf);
            Assert.True(Host.Find(p + "Glasses1").activeSelf && Host.Find(p + "Hat2").activeSelf);
            Assert.Equal(40, Part(p + "Head").GetBlendShapeWeight(3));
        }

        var me = Get<PlayerHealth>("Player");
        var other = Get<PlayerHealth>("OtherPlayer");
        // Worked: 100 - 30 = 70 on the owner, its remote copy and the remote Animal's life; the
        // health bar follows a moment later at about 0.7.
        Run("click Player/PlayerHealth.DamagePlayer 30");
        Assert.Equal(70, me.currentHealth);
        Assert.Equal(70, other.currentHealth);
        Assert.Equal(70, Get<Animal>("OtherPlayer").life);
        Run("wait 0.1");
        Assert.InRange(Get<Image>("HealthFill").fillAmount, 0.7f, 0.74f);

        // Two seconds of regeneration raise 70 to 73 on both copies.
        Run("wait 2");
        Assert.Equal(73, me.currentHealth);
        Assert.Equal(73, other.currentHealth);
        Assert.Equal(me.currentHealth / 100, Get<Image>("HealthFill").fillAmount, 3);

        // Healing 50 from 73 stops at the cap of 100 rather than reaching 123.
        Run("click Player/PlayerHealth.Heal 50", "wait 0.02");
        Assert.Equal(100, me.currentHealth);
        Assert.Equal(100, other.currentHealth);

        // Lethal damage is expected to show interstitial 4, log a disconnect, reconnect exactly
        // once, destroy both copies and empty the bar.
        Run("click Player/PlayerHealth.DamagePlayer 100", "wait 0.02");
        Assert.Contains("interstitial 4", ConsoliAds.Instance.shown);
        Assert.Contains("PhotonNetwork: disconnected", Host.Log);
        Assert.True(PhotonNetwork.connected);
        Assert.Equal(1, PhotonNetwork.reconnects);
        Assert.Null(Host.Find("Player"));
        Assert.Null(Host.Find("OtherPlayer"));
        Assert.Equal(0, Get<Image>("HealthFill").fillAmount);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void RemoteCopyIgnoresBadMeshIdsAndReadsHealthFromTheOwner()
    {
        Start("Multiplayer");
        Run("wait 0.1");
        var view = Get<PhotonView>("Player");
        var shapes = new float[13];
        shapes[3] = 25;
        // Both calls carry a bad mesh id, so each whole call is expected to be dropped: the remote
        // copy keeps Body0, Fur0, Hat0 and Glasses0 even though the other ids are 1.
        view.RPC("Customize", PhotonTargets.AllBufferedViaServer, 2, 1, 1, 1, shapes);
        view.RPC("Customize", PhotonTargets.AllBufferedViaServer, -1, 1, 1, 1, shapes);
        Run("wait 0.02");
        Assert.Equal("Fur0", Part("OtherPlayerBody0").sharedMaterial.name);
        Assert.True(Host.Find("OtherPlayerHat0").activeSelf && Host.Find("OtherPlayerGlasses0").activeSelf);
        // With a valid mesh id the weights apply, but only to the remote copy: its head gets 25
        // while the owner's head stays 0.
        view.RPC("Customize", PhotonTargets.AllBufferedViaServer, 0, 1, 1, 1, shapes);
        Run("wait 0.02");
        Assert.Equal((25f, 0f), (Part("OtherPlayerHead").GetBlendShapeWeight(3), Part("PlayerHead").GetBlendShapeWeight(3)));
        Assert.Empty(Host.Errors);

        // Health set on the owner reaches the remote copy only after a short wait, so maxHealth
        // still reads 100 right after the change.
        Run("click Player/PlayerHealth.maxHealth 120", "click Player/PlayerHealth.currentHealth 90");
        var other = Get<PlayerHealth>("OtherPlayer");
        Assert.Equal(100, other.maxHealth);
        Run("wait 0.02");
        Assert.Equal(120, other.maxHealth);
        Assert.Equal(90, other.currentHealth);
    }
}
