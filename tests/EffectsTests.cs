/*
 * Boots the menu and jungle scenes and checks that each decorative effect moves at the rate held
 * in its own fields. Elapsed game time is measured across each wait, and turning is measured one
 * stepped frame at a time.
 */
using System.Linq;
using UnityEngine;
using Werewolf.StatusIndicators.Components;
using Xunit;

public class EffectsTests : GameTest
{
    static float Turned(Component c) => Quaternion.Angle(Quaternion.identity, c.transform.rotation);

    [Fact]
    public void EachEffectMovesByItsOwnNumbers()
    {
        Start("MainMenu");
        var cloud = Get<SOmobileFX_MoveBy>();
        var cloudStart = cloud.transform.position;
        float t0 = Time.time;
        Run("wait 2");
        float t = Time.time - t0;
        // GroundRotate is expected to turn 5 degrees for each second of elapsed game time, read as
        // the angle from the identity rotation.
        Assert.Equal(5 * t, Turned(Get<GroundRotate>()), 0.05f);
        var windmill = Get<vRotateObject>();
        Assert.Equal(windmill.rotationSpeed.magnitude * t, Turned(windmill), 0.05f);
        var halo = Get<SOmobileFX_Rotate>();
        Assert.Equal(halo.rotation.magnitude * t, Turned(halo), 0.05f);
        Assert.Equal(cloud.moveby.x * t, cloud.transform.position.x - cloudStart.x, 0.001f);

        var animal = Get<RotateObject>();
        var rig = Get<RotateController>();
        // Without the mouse held, the animal turns only rotateSpeed times 0.02 per frame; with the
        // mouse down and Mouse X at 1, it and the rig turn their full rotateSpeed each frame.
        Assert.Equal(animal.rotateSpeed * 0.02f, TurnPerFrame(animal), 0.001f);
        Run("mouse down", "axis \"Mouse X\" 1", "wait 1");
        Assert.Equal(animal.rotateSpeed, TurnPerFrame(animal), 0.05f);
        Assert.Equal(rig.rotateSpeed, TurnPerFrame(rig), 0.05f);
        float zoomed = Camera.main.fieldOfView;
        // The gap of 10 above 50 shrinks by the fraction Host.FrameTime each frame, over 52
        // frames: the 50 in one second of waiting plus the two steps TurnPerFrame took.
        Assert.Equal(50 + 10 * (float)System.Math.Pow(1 - Host.FrameTime, 52), zoomed, 0.01f);
        Run("mouse up", "axis \"Mouse X\" 0", "wait 1");
        Assert.Equal(60 - (60 - zoomed) * (float)System.Math.Pow(1 - Host.FrameTime, 50), Camera.main.fieldOfView, 0.01f);

        var flyOut = Get<SOMobileFXFlyOutGUI>().gameObject;
        // The fly-out plays its animation once, and its object is destroyed between 1.9 and 2.1
        // seconds after the click.
        Run("click SOMobileFXFlyOutGUI.FlyOutEnded", "wait 1.9");
        Assert.Equal(1, Get<SOMobileFXFlyOutGUI>().animatedObject.GetComponent<Animation>().timesPlayed);
        Run("wait 0.2");
        Assert.True(flyOut == null);
    }

    [Fact]
    public void MapEffectsAnimateWaterConeAndSkins()
    {
        // Seeding Random makes the scene's random picks the same on every run.
        Random.InitState(4);
        Start("Jungle");
        float t0 = Time.time;
        Run("wait 2");
        float t = Time.time - t0;
        var uv = Get<vAnimateUV>();
        Assert.Equal(uv.speed.x * t, uv._renderer.material.GetTextureOffset("_MainTex").x, 0.001f);
        Assert.Equal(uv.speed.y * t, uv._renderer.material.GetTextureOffset("_MainTex").y, 0.001f);
        float angle = Get<Cone>().Angle;
        // The cone's angle ping-pongs at 100 degrees per second over a span of 320, offset by 40,
        // so it stays within 40..360.
        Assert.Equal(Mathf.PingPong(Time.time * 100, 320) + 40, angle, 0.01f);
        Assert.InRange(angle, 40, 360);

        var template = Host.AllObjects.First(g => g.GetComponent<RandomSkin>() != null);
        // The clone is activated so that RandomSkin sets up; then every skin must share one
        // material, taken from mats.
        var animal = Object.Instantiate(template);
        animal.SetActive(true);
        var skin = animal.GetComponent<RandomSkin>();
        Assert.Contains(skin.skins[0].sharedMaterial, skin.mats);
        Assert.All(skin.skins, s => Assert.Same(skin.skins[0].sharedMaterial, s.sharedMaterial));
    }
}
