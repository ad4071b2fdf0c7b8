/*
 * Serializable data records for bosses, outfits and missions, editable in the Unity inspector and
 * stored inside ScriptableObject assets such as the boss and mission lists.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BlackList
{
    /// <summary>
    /// A level range given by its first and last level.
    /// </summary>
    public int startLv, endLv;
}

//boss
[System.Serializable]
public class Boss
{
    public int expEnough;

    public OutfitOfBoss outfit;
}

//boss for scriptableobject
[System.Serializable]
public class Boss1
{
    /// <summary>
    /// One entry of the boss list asset: the exp threshold plus hp, damage, outfit and behaviour
    /// flags.
    /// </summary>
    public int expEnough;
    public int hp;
    public int damage;
    public OutfitOfBoss outfit;
    public bool isBarrier;
    public bool isMove;

    public bool countSpawnEnemyWithBoss;
    public int minSpawnEnemy;
    public int maxSpawnEnemy;
}

//outfit

[System.Serializable]
public class OutfitOfPlayer
{
    public GameObject outfit;
}

[System.Serializable]
public class OutfitOfBoss
{
    public GameObject outfit;
    public GameObject bow;
}

[System.Serializable]
public class OutfitOfBossUI
{
    public GameObject outfit;
    public GameObject bow;
}


//mission

[System.Serializable]
public class DataMission
{
    public Day day;
    /// <summary>
    /// Missions offered for the given day.
    /// </summary>
    public List<MissionConvertlanguage> mission;
}

[System.Serializable]
public class MissionConvertlanguage
{
    public DailyMission dailyMission;
    public int countMission;

    public int score;
    public int gold;
    public List<string> mission; //To find match with mission's id
}
