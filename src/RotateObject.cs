/*
 * Spins this object around target about the world up axis, using a per-frame step in degrees.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour
{
    public Transform target;
    private float x, y;
    public float rotateSpeed = 5;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            // Mouse input is clamped to ±2, so with rotateSpeed 5 the step eases toward at most 10
            // degrees per frame. Released, it eases toward 0.1.
            x = Mathf.Lerp(x, Mathf.Clamp(Input.GetAxis("Mouse X"), -2, 2) * rotateSpeed, Time.deltaTime * 5);
        }
        else
        {
            x = Mathf.Lerp(x, rotateSpeed * 0.02f, Time.deltaTime * 10);
        }
        transform.RotateAround(target.position, Vector3.up, x);
    }
}
