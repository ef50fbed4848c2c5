/*
 * Builds the stunt course around one GamePlayPlatform. It gets time bounds, three levels with one
 * item each, particle sets for level up and fail, and the HUD, pause, level-up and game-over
 * panels. Its events switch those panels on. The player gets a controller, an orbiting level-up
 * camera, and swappable meshes and furs, and an EndPoint trigger is placed down the course.
 */
using MalbersAnimations.Utilities;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The stunt course: three levels, each with its own item, and an EndPoint trigger to reach.</summary>
    static void Platform()
    {
        Audio();
        var canvas = Canvas();
        var gp = Add<GamePlayPlatform>("GamePlayPlatform");
        gp.minTime = 30;
        gp.maxTime = 90;
        gp.mainCam = MainCamera().gameObject;
        gp.levels = new GamePlayPlatform.Levels[3];
        for (int i = 0; i < gp.levels.Length; i++)
            gp.levels[i] = new GamePlayPlatform.Levels { name = "Level " + (i + 1), item = Obj("LevelItem" + i, null, false) };
        gp.levelUpParticles = new[] { Obj("Confetti", null, false), Obj("Fireworks", null, false), Obj("Stars", null, false) };
        gp.levelFailParticles = new[] { Obj("Smoke", null, false), Obj("Dust", null, false) };

        gp.pnlMain = Obj("pnlMain", canvas);
        gp.txtCoins = Label("txtCoins", gp.pnlMain.transform);
        gp.txtTime = Label("txtTime", gp.pnlMain.transform);
        gp.pnlControls = Obj("pnlControls", canvas);
        var pnlPause = Obj("pnlPause", canvas, false);
        gp.musicSlider = VolumeSlider("MusicSlider", pnlPause.transform, gp.ChangeMusisVolume);
        gp.soundSlider = VolumeSlider("SoundSlider", pnlPause.transform, gp.ChangeSoundVolume);
        var pnlLevelUp = Obj("pnlLevelUp", canvas, false);
        gp.txtLevelUpScore = Label("txtLevelUpScore", pnlLevelUp.transform);
        var pnlGameOver = Obj("pnlGameOver", canvas, false);
        gp.txtFailScore = Label("txtFailScore", pnlGameOver.transform);
        gp.CnvsRateUs = Obj("CnvsRateUs", canvas, false);

        // Pause and resume both drive pnlPause; level up and game over only show their panels, and
        // nothing here hides them again.
        gp.EventGamePause.AddListener(() => pnlPause.SetActive(true));
        gp.EventGameResume.AddListener(() => pnlPause.SetActive(false));
        gp.EventLevelUp.AddListener(() => pnlLevelUp.SetActive(true));
        gp.EventGameOver.AddListener(() => pnlGameOver.SetActive(true));

        var player = Obj("Player");
        player.tag = "Player";
        gp.player = player;
        var controller = player.AddComponent<PlayerControllerPlatform>();
        controller.particlePos = Obj("ParticlePos", player.transform).transform;
        controller.failParticlePos = Obj("FailParticlePos", player.transform).transform;
        // The level-up camera sits 3 up and 8 back, orbits the player, and is handed to the
        // controller as levelUpCam.
        var levelUpCam = Add<Camera>("LevelUpCam", null, false);
        levelUpCam.transform.position = new Vector3(0, 3, -8);
        var orbit = levelUpCam.gameObject.AddComponent<RotateCameraAround>();
        orbit.cam = levelUpCam.gameObject;
        orbit.ObjectLookAt = player.transform;
        controller.levelUpCam = levelUpCam.gameObject;

        // Slots 0 and 1 are the two bodies (shown or hidden), then glasses and hats; each body has its fur materials.
        var meshes = player.AddComponent<ActiveMeshes>();
        // Each inner array lists one slot's choices in order, so index 0 of the glasses slot is
        // NoGlasses and index 1 is Glasses.
        string[][] slots = { new[] { "Body", "NoBody" }, new[] { "BodyLong", "NoBodyLong" }, new[] { "NoGlasses", "Glasses", "Sunglasses" }, new[] { "NoHat", "Cap", "Crown" } };
        foreach (var slot in slots)
            meshes.Meshes.Add(new ActiveSMesh { meshes = System.Array.ConvertAll(slot, n => Obj(n, player.transform)) });
        var furs = player.AddComponent<MaterialChanger>();
        // Only slots 0 and 1 get a renderer, placed on their first choice (Body and BodyLong).
        // Each gets its own array of three fur materials.
        for (int i = 0; i < 2; i++)
            furs.materialList.Add(new MaterialItem { mesh = meshes.Meshes[i].meshes[0].AddComponent<SkinnedMeshRenderer>(), materials = new[] { new Material("Brown"), new Material("Grey"), new Material("Black") } });
        player.AddComponent<PlayerCustomization>();

        // The goal is a trigger tagged EndPoint, 120 units along z.
        var endPoint = Add<BoxCollider>("EndPoint");
        endPoint.isTrigger = true;
        endPoint.gameObject.tag = "EndPoint";
        endPoint.transform.position = new Vector3(0, 0, 120);
    }
}
