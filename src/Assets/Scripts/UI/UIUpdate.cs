/*
 * Rotates the object about its z axis at speed degrees per second.
 */
using DG.Tweening;
using UnityEngine;

public class UIUpdate : MonoBehaviour
{
    public float speed;

    private void Update()
    {
        transform.Rotate(Vector3.forward * Time.deltaTime * speed);
    }
}
