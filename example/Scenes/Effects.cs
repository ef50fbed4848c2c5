/*
 * Adds the effect components for the menu showcase and the quest maps, then sets their fields.
 * MenuEffects hangs everything off the Showcase object, links the rig to the animal and gives the
 * sign its animated title. MapEffects gives one animal template a random skin and fills FXBlock
 * with three particle objects. It adds the water and cone effects only when the active scene is
 * Jungle.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Werewolf.StatusIndicators.Components;
using Werewolf.StatusIndicators.Demo;

public static partial class Scenes
{
    /// <summary>The menu's animal showcase and its effects (called by MainMenu).</summary>
    static void MenuEffects()
    {
        var showcase = Obj("Showcase").transform;
        showcase.position = new Vector3(0, 0, 6);
        Add<GroundRotate>("Ground", showcase);
        Add<vRotateObject>("Windmill", showcase).rotationSpeed = new Vector3(0, 0, 30);
        Add<SOmobileFX_Rotate>("Halo", showcase).rotation = new Vector3(0, 45, 0);
        var cloud = Add<SOmobileFX_MoveBy>("Cloud", showcase);
        cloud.moveby = new Vector3(0.5f, 0, 0);
        cloud.transform.localPosition = new Vector3(-3, 4, 2);

        var animal = Add<RotateObject>("ShowcaseAnimal", showcase);
        animal.target = showcase;
        var rig = Add<RotateController>("ShowcaseRig", showcase);
        rig.transform.localPosition = new Vector3(0, 2, -5);
        // The rig targets the animal's transform, while the animal targets the showcase itself.
        rig.target = animal.transform;

        var sign = Add<SOMobileFXFlyOutGUI>("FlyOutSign", showcase);
        sign.gameObject.AddComponent<MeshRenderer>();
        sign.animatedObject = Obj("ShowcaseTitle", showcase);
        sign.animatedObject.AddComponent<Animation>();
    }

    /// <summary>The quest maps' effects (called by QuestMap); animalTemplate is one of the map's animal templates.</summary>
    static void MapEffects(GameObject animalTemplate)
    {
        var randomSkin = animalTemplate.AddComponent<RandomSkin>();
        // Two skin renderers and three materials are set up for RandomSkin to choose from.
        randomSkin.skins = new[] { Add<SkinnedMeshRenderer>("BodySkin", animalTemplate.transform), Add<SkinnedMeshRenderer>("HeadSkin", animalTemplate.transform) };
        randomSkin.mats = new[] { new Material("Tawny"), new Material("Spotted"), new Material("Dark") };

        var fx = Add<FXBlock>("FXBlock");
        fx.particlePrefabs = new[] { Obj("BloodSplash", fx.transform, false), Obj("DustPuff", fx.transform, false), Obj("Sparks", fx.transform, false) };

        // Water and the cone exist only on the Jungle map; every other map returns here.
        if (SceneManager.GetActiveScene().name != "Jungle") return;
        var water = Add<MeshRenderer>("Water");
        water.sharedMaterial = new Material("Water");
        var uv = water.gameObject.AddComponent<vAnimateUV>();
        uv.speed = new Vector2(0.1f, 0.05f);
        // The UV animator is handed the water's renderer, which scrolls 0.1 on x and 0.05 on y.
        uv._renderer = water;
        var cone = Add<Cone>("Cone");
        cone.Angle = 40;
        cone.gameObject.AddComponent<DemoConeExpand>();
    }
}
