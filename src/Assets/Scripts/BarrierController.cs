/*
 * Moves the barrier to a random height in the range minY to maxY, keeping x and z.
 */
using UnityEngine;

public class BarrierController : MonoBehaviour
{
    [SerializeField]
    float minY;

    [SerializeField]
    float maxY;

    public void OnStart()
    {
        transform.position = new Vector3(transform.position.x, Random.Range(minY, maxY), transform.position.z);
    }
}
