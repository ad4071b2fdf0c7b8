/*
 * Asset holding the per-day mission data, one DataMission entry per record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ScriptableObjectMission : ScriptableObject
{
    public List<DataMission> dataMissions;
}
