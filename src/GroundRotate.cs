using UnityEngine;

public class GroundRotate : MonoBehaviour
{

    Transform localTransform;

    // Use this for initialization
    void Start()
    {
        localTransform = transform;
    }

    // Update is called once per frame
    void Update()
    {
        // Spins about the vertical axis at 5 degrees per second, independent of frame rate.
        localTransform.Rotate((5 * Vector3.up) * Time.deltaTime);
    }


}
