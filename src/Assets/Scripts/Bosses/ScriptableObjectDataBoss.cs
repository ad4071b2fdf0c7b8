/*
 * Asset holding the editable list of boss definitions, one Boss1 each.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ScriptableObjectDataBoss : ScriptableObject
{
    public List<Boss1> listBosses;
}
