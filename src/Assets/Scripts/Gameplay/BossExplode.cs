/*
 * Plays a boss explosion made of two child groups sorted by name in Start: flashes that
 * scale-tween in place, and pieces detached to the scene root that fly outward. EffectDestroyBoss
 * stops the boss and starts two endless loops, one per group; ReActiveEffect stops both loops and
 * hides every object. Each loop uses an index-paired list of objects and components, and short
 * timers hide each object after it shows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;


public class BossExplode : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently woken instance is the one reachable here.
    /// </summary>
    public static BossExplode instance;

    public List<GameObject> listObjBossExplode;
    public List<GameObject> listObjBossExplodeGun;
    [SerializeField]
    private List<TweenScale> listTwsBossExplode;
    [SerializeField]
    private List<Rigidbody2D> listRig2DBossExplode;

    public TweenAlpha TwaBGwhite;

    private Coroutine CoroutineActiveEffect;
    private Coroutine CoroutineEffectGun;

    public int min = 0;
    public int max = 0;
    public float force;

    private Vector3 direction;
    private Quaternion rotation;
    /// <summary>
    /// Runs before Start, so other objects can use instance from their own Start.
    /// </summary>
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        // GetComponentInChildren checks the object itself first, so this is the boss's own
        // transform and the loop visits its direct children.
        int temp = gameObject.GetComponentInChildren(typeof(Transform)).transform.childCount;
        GameObject effectGun;
        for (int i = 0; i < temp; i++)
        {            
            effectGun = GetComponentInChildren(typeof(Transform)).transform.GetChild(i).gameObject;
            if (effectGun.name.IndexOf("boss_explode_2") != -1)
            {
                // Object and component are added together so the same index refers to both in the
                // loops.
                listObjBossExplodeGun.Add(effectGun);
                listRig2DBossExplode.Add(effectGun.GetComponent<Rigidbody2D>());
            }                
            else if (effectGun.name.IndexOf("boss_explode_1") != -1)
            {
                listObjBossExplode.Add(effectGun);
                listTwsBossExplode.Add(effectGun.GetComponent<TweenScale>());
            }                
        }

        foreach (GameObject obj in listObjBossExplodeGun)
        {
            // Pieces are moved to the scene root so their physics and positions no longer follow
            // the boss.
            obj.transform.SetParent(null);
            obj.transform.localScale = Vector3.one;
        }
    }

    IEnumerator ReActiveObj(GameObject obj)
    {
        yield return new WaitForSeconds(.15f);
        obj.SetActive(false);
    }

    public void EffectDestroyBoss()
    {
        gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        CoroutineActiveEffect = StartCoroutine(ActiveEffect());
        CoroutineEffectGun = StartCoroutine(EffectGun());
    }

    /// <summary>
    /// Expects EffectDestroyBoss to have run, since it stops the coroutines stored there.
    /// </summary>
    public void ReActiveEffect()
    {
        StopCoroutine(CoroutineEffectGun);
        StopCoroutine(CoroutineActiveEffect);
        foreach(GameObject obj1 in listObjBossExplode)
        {
            obj1.SetActive(false);
        }
        foreach (GameObject obj2 in listObjBossExplodeGun)
        {
            obj2.SetActive(false);
        }
    }

    IEnumerator ActiveEffect()
    {
        while (true)
        {
            int maxExplode = max;
            if (maxExplode > listObjBossExplode.Count)
            {
                maxExplode = listObjBossExplode.Count;
            }
            // Upper bound is exclusive and limited by list size: min 2, max 6 with 4 flashes gives
            // 2 or 3; a result of 0 is raised to 1.
            int temp = UnityEngine.Random.Range(min, maxExplode);
            if (temp == 0) temp = 1;
            // Only the first temp flashes are used, and any still visible are skipped.
            for (int i = 0; i < temp; i++)
            {
                if (!listObjBossExplode[i].activeInHierarchy)
                {
                    float x = UnityEngine.Random.Range(0.6f, 1.5f);
                    int z = UnityEngine.Random.Range(0, 360);
                    listTwsBossExplode[i].from = new Vector3(0, 1, 1);
                    // The parity of the random angle picks a mirrored or normal scale, each 0.6 to
                    // 1.5 wide.
                    if (z % 2 == 0)
                    {
                        listTwsBossExplode[i].to = new Vector3(x, 1, 1);
                    }
                    else
                    {
                        listTwsBossExplode[i].to = new Vector3(-x, 1, 1);
                    }
                    listTwsBossExplode[i].duration = 0.038f;
                    listObjBossExplode[i].transform.eulerAngles = Vector3.forward * z;
                    listObjBossExplode[i].SetActive(true);
                    listTwsBossExplode[i].PlayForward();
                    listTwsBossExplode[i].ResetToBeginning();
                    StartCoroutine(ReActiveObj(listObjBossExplode[i]));
                }
            }
            yield return new WaitForSeconds(.15f);
        }        
    }

    IEnumerator EffectGun()
    {
        while (true)
        {
            int maxGun = max;
            if (maxGun > listObjBossExplodeGun.Count)
            {
                maxGun = listObjBossExplodeGun.Count;
            }
            int temp = UnityEngine.Random.Range(min, maxGun);
            if (temp == 0) temp = 1;
            for (int i = 0; i < temp; i++)
            {
                if (!listObjBossExplodeGun[i].activeInHierarchy)
                {
                    Vector2 pos;
                    // Integer components from -10 to 9; adding and then subtracting the position
                    // leaves pos equal to this offset. When both are 0 the piece gets no push.
                    Vector2 v = new Vector2(UnityEngine.Random.Range(-10, 10), UnityEngine.Random.Range(-10, 10));
                    v += (Vector2)gameObject.transform.position;
                    pos = v - (Vector2)gameObject.transform.position;
                    // Angle is cut to whole degrees and used to point the piece along its flight.
                    float a = (int)(Mathf.Atan2(pos.y, pos.x) * Mathf.Rad2Deg);

                    listRig2DBossExplode[i].velocity = Vector2.zero;
                    listObjBossExplodeGun[i].SetActive(true);  
                    listRig2DBossExplode[i].transform.eulerAngles = new Vector3(0, 0, a);
                    listRig2DBossExplode[i].AddForce(pos.normalized * force);
                    StartCoroutine(ReActiveGun(listObjBossExplodeGun[i]));
                }
                // Spreading the waits as 0.15 / temp makes each batch take about 0.15 s whatever
                // its size.
                yield return new WaitForSeconds(.15f / temp);
            }
        }
    }

    IEnumerator ReActiveGun(GameObject obj)
    {
        // After 0.3 s the piece is hidden and put back at the boss so its next launch starts
        // there.
        yield return new WaitForSeconds(.3f);
        obj.SetActive(false);
        obj.transform.position = gameObject.transform.position;
    }

    Vector2 Rdvector2()
    {
        float x;
        float y;
        // Rerolls until the vector is non-zero, so the result always has a direction.
        do
        {
            x = Random.Range(-1f, 1f);
            y = Random.Range(-1f, 1f);
        }
        while (x == 0f && y == 0f);
        return new Vector2(x, y);
    }
}
