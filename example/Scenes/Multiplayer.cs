using System.Collections;
using MalbersAnimations;
using MalbersAnimations.Utilities;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// This client's networked player, the other client's copy of the same view, and the HealthEnergy bars.
    /// </summary>
    static void Multiplayer()
    {
        var player = NetworkedPlayer("Player", true);
        NetworkedPlayer("OtherPlayer", false);
        var hud = Add<HealthEnergy>("HealthEnergy", Canvas());
        hud.healthSlider = Add<Image>("HealthFill", hud.transform);
        hud.energySlider = Add<Image>("EnergyFill", hud.transform);
        hud.StartCoroutine(RoomSpawner(player, hud));
    }

    /// <summary>The room's spawner: once the player has woken, applies the saved look and targets the bars.</summary>
    static IEnumerator RoomSpawner(GameObject player, HealthEnergy hud)
    {
        yield return null;
        player.GetComponent<PlayerCustomizationOnline>().SetCustomization(GlobalValue.MeshId, GlobalValue.MatId, GlobalValue.GlassesId, GlobalValue.HatId);
        hud.SetTarget(player);
    }

    /// <summary>
    /// A copy of the networked player with its look parts: bodies and tails by mesh id (materials Fur0-2),
    /// glasses and hats by id, and blend shapes on Body0, Body1 and Head.
    /// </summary>
    static GameObject NetworkedPlayer(string name, bool mine)
    {
        var p = Obj(name);
        var view = p.AddComponent<PhotonView>();
        view.viewID = 1001;
        view.isMine = mine;
        p.AddComponent<Animator>();
        p.AddComponent<Animal>();
        p.AddComponent<MalbersInput>();
        p.AddComponent<PlayerHealth>();
        var look = p.AddComponent<PlayerCustomizationOnline>();
        look.defaultValues = new float[13];
        look.blendingValues = new float[13];
        var furs = new[] { new Material("Fur0"), new Material("Fur1"), new Material("Fur2") };
        var meshes = p.AddComponent<ActiveMeshes>();
        foreach (var part in new[] { "Body", "Tail", "Glasses", "Hat" })
        {
            var slot = new ActiveSMesh { meshes = new GameObject[part == "Body" || part == "Tail" ? 2 : 3] };
            for (int i = 0; i < slot.meshes.Length; i++)
                slot.meshes[i] = Add<SkinnedMeshRenderer>(name + part + (part == "Tail" ? 1 - i : i), p.transform).gameObject;
            meshes.Meshes.Add(slot);
        }
        var bodies = new[] { meshes.Meshes[0].meshes[0].GetComponent<SkinnedMeshRenderer>(), meshes.Meshes[0].meshes[1].GetComponent<SkinnedMeshRenderer>() };
        var mats = p.AddComponent<MaterialChanger>();
        foreach (var body in bodies) mats.materialList.Add(new MaterialItem { mesh = body, materials = furs });
        var shapes = p.AddComponent<BlendShapes>();
        foreach (var mesh in new[] { bodies[0], bodies[1], Add<SkinnedMeshRenderer>(name + "Head", p.transform) })
            shapes.Shapes.Add(new MeshBlendShapes { mesh = mesh, blendShapes = new float[13] });
        return p;
    }
}
