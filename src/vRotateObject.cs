using UnityEngine;

public class vRotateObject : MonoBehaviour
{
    public Vector3 rotationSpeed;

    // Update is called once per frame
    void Update()
    {
        // Scaled by deltaTime, so rotationSpeed is in degrees per second around local axes.
        transform.Rotate(rotationSpeed * Time.deltaTime, Space.Self);
    }
}
