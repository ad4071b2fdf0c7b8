/*
 * Keeps this object above the target after each frame's movement, always unrotated.
 */
using UnityEngine;

public class CrownController : MonoBehaviour
{
    public Transform target;

    private void LateUpdate()
    {
        float alpha = target.eulerAngles.z;
        // Point 0.48 along the target's rotated up axis, plus 1.5 up; at zero tilt this gives (x,
        // y + 1.98).
        Vector3 position = new Vector3(-0.48f * Mathf.Sin(alpha * Mathf.Deg2Rad) + target.position.x,
            0.48f * Mathf.Cos(alpha * Mathf.Deg2Rad) + target.position.y + 1.5f, 0);

        transform.position = position;
        transform.rotation = Quaternion.identity;
    }
}
