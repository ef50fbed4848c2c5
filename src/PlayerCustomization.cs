/*
 * Applies the player's chosen material, body mesh, glasses and hat from GlobalValue to components
 * on the same object. Outside scenes whose name contains "Platform", it also loads thirteen saved
 * blend-shape weights from PlayerPrefs and pushes them into three blend-shape sets. Start caches
 * the MaterialChanger, ActiveMeshes and BlendShapes components first, because UpdatePlayer and
 * LoadBlendShape use them directly. Both must therefore run after that lookup.
 */
using MalbersAnimations;
using MalbersAnimations.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerCustomization : MonoBehaviour
{
    MaterialChanger matChanger;
    ActiveMeshes actvMesh;
    BlendShapes blendShapes;

    [Sirenix.OdinInspector.FoldoutGroup("\t ** Blending ** ")]
    public float[] defaultValues;
    [Sirenix.OdinInspector.FoldoutGroup("\t ** Blending ** ")]
    public float[] blendingValues;

    void Start()
    {
        matChanger = GetComponent<MaterialChanger>();
        actvMesh = GetComponent<ActiveMeshes>();
        blendShapes = GetComponent<BlendShapes>();
        UpdatePlayer();

        if (SceneManager.GetActiveScene().name.Contains("Platform") == false)
        {
            LoadBlendShape();
        }
    }

    /// <summary>
    /// MeshId picks both the material slot that receives MatId and the order of the first two mesh
    /// groups. With MeshId 0, Meshes[0] takes option 0 and Meshes[1] option 1. With MeshId 2,
    /// materialList[2] gets the material, Meshes[0] takes option 1 and Meshes[1] option 0.
    /// </summary>
    void UpdatePlayer()
    {
        int MatId = GlobalValue.MatId;
        int GlassesId = GlobalValue.GlassesId;
        int HatId = GlobalValue.HatId;
        int MeshId = GlobalValue.MeshId;

        matChanger.materialList[MeshId].ChangeMaterial(MatId);
        if (MeshId == 0)
        {
            actvMesh.Meshes[0].ChangeMesh(0);
            actvMesh.Meshes[1].ChangeMesh(1);
        }
        else
        {
            actvMesh.Meshes[0].ChangeMesh(1);
            actvMesh.Meshes[1].ChangeMesh(0);
        }
        actvMesh.Meshes[2].ChangeMesh(GlassesId);
        actvMesh.Meshes[3].ChangeMesh(HatId);
    }

    /// <summary>
    /// Each weight falls back to the same index of defaultValues when its key was never saved, so
    /// both arrays need at least 13 entries. Entries past index 12 in blendingValues keep their
    /// inspector values, yet they are still copied below.
    /// </summary>
    void LoadBlendShape()
    {
        blendingValues[0] = PlayerPrefs.GetFloat("Eye", defaultValues[0]);
        blendingValues[1] = PlayerPrefs.GetFloat("Face1", defaultValues[1]);
        blendingValues[2] = PlayerPrefs.GetFloat("Face2", defaultValues[2]);
        blendingValues[3] = PlayerPrefs.GetFloat("Ears", defaultValues[3]);
        blendingValues[4] = PlayerPrefs.GetFloat("BellyThin", defaultValues[4]);
        blendingValues[5] = PlayerPrefs.GetFloat("BellyFat", defaultValues[5]);
        blendingValues[6] = PlayerPrefs.GetFloat("Back", defaultValues[6]);
        blendingValues[7] = PlayerPrefs.GetFloat("NeckThin", defaultValues[7]);
        blendingValues[8] = PlayerPrefs.GetFloat("Tail", defaultValues[8]);
        blendingValues[9] = PlayerPrefs.GetFloat("LegsFrontThin", defaultValues[9]);
        blendingValues[10] = PlayerPrefs.GetFloat("LegsBackThin", defaultValues[10]);
        blendingValues[11] = PlayerPrefs.GetFloat("LegsFrontThick", defaultValues[11]);
        blendingValues[12] = PlayerPrefs.GetFloat("LegsBackThick", defaultValues[12]);

        for (int j = 0; j < 3; j++)
        {
            // Every entry of blendingValues is copied, so each of the three shape sets must hold
            // at least that many weights. UpdateBlendShapes runs once per set, after all of its
            // weights are written.
            for (int i = 0; i < blendingValues.Length; i++)
            {
                blendShapes.Shapes[j].blendShapes[i] = blendingValues[i];
            }
            blendShapes.Shapes[j].UpdateBlendShapes();
        }
    }
}
