/*
 * Each frame, aims a camera at a target and orbits it about the world Y axis at speed degrees per
 * second. It defaults to the main camera and this transform.
 */
using UnityEngine;

public class RotateCameraAround : MonoBehaviour
{
    public GameObject cam;
    public Transform ObjectLookAt;
    public float speed = 10;

    void Start()
    {
        if (!cam)
        {
            cam = Camera.main.gameObject;
        }
        if (!ObjectLookAt)
        {
            ObjectLookAt = transform;
        }
    }

    void Update()
    {
        if (cam)
        {
            cam.transform.LookAt(ObjectLookAt);
            cam.transform.RotateAround(ObjectLookAt.position, new Vector3(0, 1, 0), speed * Time.deltaTime);
        }
    }
}
