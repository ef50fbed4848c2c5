using UnityEngine;

/// <summary>
/// Turns to face the target about the vertical axis only.
/// </summary>
public class LookAtStraight : MonoBehaviour
{
    public Transform target;

    void Update()
    {
        if (target == null)
        {
            return;
        }
        Vector3 lookPos = target.position;
        lookPos.y = transform.position.y;
        transform.LookAt(lookPos);
    }
}
