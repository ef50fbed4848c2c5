/*
 * Orbits this object around target on the vertical axis while the mouse button is held, easing the
 * spin speed and the camera zoom in and out.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class RotateController : MonoBehaviour
{
    public Transform target;
    public float rotateSpeed = 5f;

    private float x, y;

    private void Update()
    {
        if (Input.GetMouseButton(0))
        {
            // The axis is clamped to ±2, so with rotateSpeed 5 the spin eases toward at most 10
            // degrees per frame.
            x = Mathf.Lerp(x, Mathf.Clamp(CrossPlatformInputManager.GetAxis("Mouse X"), -2f, 2f) * rotateSpeed, Time.deltaTime * 5f);
            Camera.main.fieldOfView = Mathf.Clamp(Camera.main.fieldOfView, 50f, 60f);
            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, 50f, Time.deltaTime);
        }
        else
        {
            x = Mathf.Lerp(x, 0f, Time.deltaTime * 4f);
            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, 60f, Time.deltaTime);
        }
        transform.RotateAround(target.position, Vector3.up, x);
    }
}
