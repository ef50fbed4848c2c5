/*
 * Applies a networked player's look and replicates it through Photon. The owner calls
 * SetCustomization, which applies the mesh, material, glasses, hat and locally saved blend-shape
 * weights, then sends all of them in a buffered Customize RPC. On other clients, Customize applies
 * the same ids and uses the sender's weights instead of that device's PlayerPrefs. Both paths use
 * the components cached in Awake.
 */
using UnityEngine;
using MalbersAnimations.Utilities;
using MalbersAnimations;
using Sirenix.OdinInspector;

public class PlayerCustomizationOnline : Photon.MonoBehaviour
{
    MaterialChanger matChanger;
    ActiveMeshes actvMesh;
    BlendShapes blendShapes;

    [FoldoutGroup("\t ** Blending ** ")]
    public float[] defaultValues;
    [FoldoutGroup("\t ** Blending ** ")]
    public float[] blendingValues;

    void Awake()
    {
        matChanger = GetComponent<MaterialChanger>();
        actvMesh = GetComponent<ActiveMeshes>();
        blendShapes = GetComponent<BlendShapes>();
    }

    /// <summary>
    /// Material slot 0 is set first and then slot meshId, so with meshId 0 the same slot is set
    /// twice. The argument-free LoadBlendShape call fills blendingValues from PlayerPrefs, and that
    /// array is what the RPC carries.
    /// </summary>
    public void SetCustomization(int meshId, int matId, int glassesId, int hatId)
    {
        matChanger.materialList[0].ChangeMaterial(matId);
        actvMesh.Meshes[2].ChangeMesh(glassesId);
        actvMesh.Meshes[3].ChangeMesh(hatId);
        matChanger.materialList[meshId].ChangeMaterial(matId);

        if (meshId == 0)
        {
            actvMesh.Meshes[0].ChangeMesh(0);
            actvMesh.Meshes[1].ChangeMesh(1);
        }
        else
        {
            actvMesh.Meshes[0].ChangeMesh(1);
            actvMesh.Meshes[1].ChangeMesh(0);
        }
        LoadBlendShape();
        // AllBufferedViaServer routes the call through the server, stores it for players who join
        // later, and also delivers it back to the sender. That is why Customize ignores the
        // owner's own copy.
        photonView.RPC("Customize", PhotonTargets.AllBufferedViaServer, meshId, matId, glassesId, hatId, blendingValues);
    }

    [PunRPC]
    void Customize(int meshId, int matId, int glassesId, int hatId, float[] shapes)
    {
        // The owner has already applied everything in SetCustomization. An out-of-range meshId
        // drops the whole update and keeps the previous look, because it would otherwise index
        // materialList.
        if (!photonView.isMine)
        {
            if (meshId < 0 || meshId >= matChanger.materialList.Count)
            {
                return;
            }
            matChanger.materialList[0].ChangeMaterial(matId);
            actvMesh.Meshes[2].ChangeMesh(glassesId);
            actvMesh.Meshes[3].ChangeMesh(hatId);
            matChanger.materialList[meshId].ChangeMaterial(matId);
            if (meshId == 0)
            {
                actvMesh.Meshes[0].ChangeMesh(0);
                actvMesh.Meshes[1].ChangeMesh(1);
            }
            else
            {
                actvMesh.Meshes[0].ChangeMesh(1);
                actvMesh.Meshes[1].ChangeMesh(0);
            }
            LoadBlendShape(shapes);
        }
    }

    /// <summary>
    /// Saved values are read even when shapes is given, then overwritten by the copy. CopyTo needs
    /// blendingValues to be at least as long as shapes. A shorter shapes array keeps the trailing
    /// saved values: with 10 sent weights, indices 10 to 12 stay as read from PlayerPrefs.
    /// </summary>
    void LoadBlendShape(float[] shapes = null)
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
        // A remote copy shows the owner's values, sent with Customize, not this device's saved ones.
        if (shapes != null) shapes.CopyTo(blendingValues, 0);

        for (int j = 0; j < 3; j++)
        {
            for (int i = 0; i < blendingValues.Length; i++)
            {
                blendShapes.Shapes[j].blendShapes[i] = blendingValues[i];
            }
            blendShapes.Shapes[j].UpdateBlendShapes();
        }
    }
}
