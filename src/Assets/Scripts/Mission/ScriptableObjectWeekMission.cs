/*
 * Asset listing weekly missions; each week is a list of entries whose fields mirror
 * MissionConvertlanguage: daily mission type, count, score and gold rewards, and mission ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ScriptableObjectWeekMission : ScriptableObject
{
    public List<WeekMission> weekMissions;
}

[Serializable]
public class WeekMission
{
    public List<ContentWeekMission> contentWeekMissions;
}

[Serializable]
public class ContentWeekMission
{
    public DailyMission dailyMission;
    public int countMission;

    public int score;
    public int gold;
    public List<string> mission; //To find match with mission's id
}
