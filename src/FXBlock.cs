/*
 * Holds a serialized array of particle prefabs and has no behaviour of its own.
 */
using UnityEngine;

public class FXBlock : MonoBehaviour
{

    public GameObject[] particlePrefabs;

}
