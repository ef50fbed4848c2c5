/*
 * Each time the object is enabled, picks one random entry of mats and assigns it to every skinned
 * mesh.
 */
using UnityEngine;

public class RandomSkin : MonoBehaviour
{

    public SkinnedMeshRenderer[] skins;
    public Material[] mats;
    public void OnEnable()
    {
        int rand = UnityEngine.Random.Range(0, mats.Length);
        for (int i = 0; i < skins.Length; i++)
        {
            skins[i].material = mats[rand];
        }
    }
}
