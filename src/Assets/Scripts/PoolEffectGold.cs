/*
 * Keeps a pool of gold particle effects, filled in Start from the ParticleSystem on each direct
 * child, and plays the first idle one at a requested position; a single static instance exposes
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PoolEffectGold : MonoBehaviour
{
    public static PoolEffectGold instance;

    [SerializeField]
    private List<ParticleSystem> PSEffectGold;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        Int32 _length = gameObject.GetComponentInChildren(typeof(Transform)).transform.childCount;
        for (int i = 0; i < _length; i++)
        {
            PSEffectGold.Add(gameObject.GetComponentInChildren(typeof(Transform)).transform.GetChild(i).gameObject.GetComponent<ParticleSystem>());
        }
    }

    public void ActiveEffectGold(Transform trsf)
    {
        // If every effect is still playing, the request is dropped and nothing is shown.
        foreach (ParticleSystem effectGold in PSEffectGold)
        {
            if (!effectGold.isPlaying)
            {
                effectGold.gameObject.SetActive(true);
                effectGold.transform.position = trsf.position;
                effectGold.Play();
                break;
            }
        }
    }
}
