// Stand-in for the Malbers animal controller (MalbersAnimations, MalbersAnimations.Utilities): the members the
// scripts call. Animal reads its state from the Animator, MalbersInput runs while the sprint key is held,
// AnimalAIControl walks toward its target, and the look parts set materials, meshes and blend-shape weights.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MalbersAnimations
{
    public class Animal : MonoBehaviour
    {
        public float life = 100;
        public AnimatorStateInfo CurrentAnimState => GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
    }

    public class MalbersInput : MonoBehaviour
    {
        public KeyCode sprintKey = KeyCode.LeftShift;
        public bool IsRunning => Input.GetKey(sprintKey);
    }

    /// <summary>A waypoint marker.</summary>
    public class MWayPoint : MonoBehaviour { }

    public class AnimalAIControl : MonoBehaviour
    {
        public Transform target;
        public float speed = 8f;
        public float stoppingDistance = 0.5f;

        void Update()
        {
            if (target == null) return;
            Vector3 to = target.position - transform.position;
            if (to.magnitude <= stoppingDistance) return;
            transform.position += to.normalized * Mathf.Min(speed * Time.deltaTime, to.magnitude);
        }
    }
}

namespace MalbersAnimations.Utilities
{
    public class MaterialChanger : MonoBehaviour
    {
        public List<MaterialItem> materialList = new List<MaterialItem>();
    }

    [Serializable]
    public class MaterialItem
    {
        public Renderer mesh;
        public Material[] materials = new Material[0];
        public int current;

        /// <summary>Sets material index on the renderer; an index outside the list changes nothing.</summary>
        public void ChangeMaterial(int index)
        {
            if (index < 0 || index >= materials.Length) return;
            current = index;
            if (mesh != null) mesh.material = materials[index];
        }
    }

    public class ActiveMeshes : MonoBehaviour
    {
        public List<ActiveSMesh> Meshes = new List<ActiveSMesh>();
    }

    [Serializable]
    public class ActiveSMesh
    {
        public GameObject[] meshes = new GameObject[0];
        public int Current;

        /// <summary>Shows mesh index of this slot and hides the others.</summary>
        public void ChangeMesh(int index)
        {
            Current = index;
            for (int i = 0; i < meshes.Length; i++) meshes[i].SetActive(i == index);
        }
    }

    public class BlendShapes : MonoBehaviour
    {
        public List<MeshBlendShapes> Shapes = new List<MeshBlendShapes>();
    }

    [Serializable]
    public class MeshBlendShapes
    {
        public SkinnedMeshRenderer mesh;
        public float[] blendShapes = new float[0];

        /// <summary>Writes each weight to the mesh.</summary>
        public void UpdateBlendShapes()
        {
            for (int i = 0; i < blendShapes.Length; i++) mesh.SetBlendShapeWeight(i, blendShapes[i]);
        }
    }
}
