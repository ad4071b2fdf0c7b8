/*
 * Serializable holder for one Spine slot name, picked in the Inspector via SpineSlot.
 */
using Spine.Unity;
using UnityEngine;

[System.Serializable]
public class SlotRegionPair
{
    [SpineSlot]
    public string slot;
}
