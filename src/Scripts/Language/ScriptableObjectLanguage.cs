/*
 * Asset holding the editable list of Language entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ScriptableObjectLanguage : ScriptableObject
{
    public List<Language> listLanguages;
}
