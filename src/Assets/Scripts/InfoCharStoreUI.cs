/*
 * Copies parent's position onto this object every frame; parent must be assigned first.
 */
using UnityEngine;

public class InfoCharStoreUI : MonoBehaviour
{
    [HideInInspector] public Transform parent;

    void Update()
    {
        transform.position = parent.position;
    }
}
