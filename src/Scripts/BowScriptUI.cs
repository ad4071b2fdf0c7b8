/*
 * Instantiates the arrow prefab as a child of a given transform.
 */
using UnityEngine;

public class BowScriptUI : MonoBehaviour {
    public GameObject arrow;

    public void SpawnArrow(Transform tf)
    {
        GameObject arrowObj = Instantiate(arrow, tf);
    }
}
