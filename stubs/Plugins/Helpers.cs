// Stand-ins for small outside helpers: PlayerPrefsX (int arrays in PlayerPrefs), CodeStage's ObscuredPrefs
// (kept in PlayerPrefs under its own keys), the ObjectPool extensions Spawn/Recycle (a pool of inactive
// clones), NGUI's UILabel, and the namespace Facebook.Unity that a script names.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool SetIntArray(string key, int[] value)
    {
        PlayerPrefs.SetString(key, string.Join(",", value));
        return true;
    }

    public static int[] GetIntArray(string key)
    {
        string s = PlayerPrefs.GetString(key);
        return s.Length == 0 ? new int[0] : s.Split(',').Select(int.Parse).ToArray();
    }
}

public static class ObjectPool
{
    static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();
    static readonly Dictionary<GameObject, List<GameObject>> pooled = new Dictionary<GameObject, List<GameObject>>();
    static GameObject store;

    public static GameObject Spawn(this GameObject prefab) => Spawn(prefab, null, null, null);
    public static GameObject Spawn(this GameObject prefab, Transform parent) => Spawn(prefab, parent, null, null);
    public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 position) => Spawn(prefab, parent, position, Quaternion.identity);
    public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 position, Quaternion rotation) => Spawn(prefab, parent, (Vector3?)position, rotation);

    static GameObject Spawn(GameObject prefab, Transform parent, Vector3? position, Quaternion? rotation)
    {
        if (!pooled.TryGetValue(prefab, out List<GameObject> list)) pooled[prefab] = list = new List<GameObject>();
        list.RemoveAll(g => g == null);
        GameObject obj;
        if (list.Count > 0)
        {
            obj = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
            obj.transform.SetParent(parent, false);
            obj.transform.localPosition = prefab.transform.localPosition;
            obj.transform.localRotation = prefab.transform.localRotation;
            obj.transform.localScale = prefab.transform.localScale;
        }
        else
        {
            obj = parent == null ? Object.Instantiate(prefab) : Object.Instantiate(prefab, parent);
            obj.SetActive(false);
            prefabOf[obj] = prefab;
        }
        if (position.HasValue) { obj.transform.localPosition = position.Value; obj.transform.localRotation = rotation.Value; }
        obj.SetActive(true);
        return obj;
    }

    public static void Recycle(this GameObject obj)
    {
        if (obj == null) return;
        if (!prefabOf.TryGetValue(obj, out GameObject prefab)) { Object.Destroy(obj); return; }
        if (store == null) store = new GameObject("Pool");
        obj.SetActive(false);
        obj.transform.SetParent(store.transform, false);
        if (!pooled[prefab].Contains(obj)) pooled[prefab].Add(obj);
    }
}

/// <summary>
/// Holds text only and draws nothing, unlike NGUI's label widget.
/// </summary>
public class UILabel : MonoBehaviour
{
    public string text = "";
}

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        const string Prefix = "ObscuredPrefs:";
        /// <summary>
        /// Values go into PlayerPrefs as plain ints under the prefixed key; the real ObscuredPrefs
        /// encrypts what it stores.
        /// </summary>
        public static void SetInt(string key, int value) => PlayerPrefs.SetInt(Prefix + key, value);
        public static int GetInt(string key, int defaultValue = 0) => PlayerPrefs.GetInt(Prefix + key, defaultValue);
    }
}

namespace Facebook.Unity
{
    /// <summary>
    /// FB has no members here, unlike the SDK's FB class with its init, login and sharing calls.
    /// </summary>
    public static class FB { }
}
