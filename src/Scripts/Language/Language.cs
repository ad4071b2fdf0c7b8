/*
 * Serializable containers for one language's UI text: Language wraps a ContentLanguage whose
 * fields hold each label's translation. Unity serialization fills these public fields by name, so
 * renaming a field stops it matching existing data.
 */
using System;

[Serializable]
public class Language
{
    public ContentLanguage contentLanguages;
}

[Serializable]
public class ContentLanguage
{
    public string level;
    public string best;
    public string score;
    public string player;
    public string win;
    public string draw;
    public string left;
    public string right;
    public string visitUs;
    public string modeCampain;
    public string mode2Player;
    public string expertPack;
    public string outfit;
    public string bowStore;
    public string coinStore;
    public string blackList;
    public string vipHelmet;
    public string dailyGift;
    public string money;
    public string removeAds;
    /// <summary>
    /// startForFree is the only array field, so its text is kept as several strings rather than
    /// one.
    /// </summary>
    public string[] startForFree;
    public string howToPlay;
    public string killHim;
    public string continueTxt;
    public string noThank;
    public string time;
    public string nextLevel;
    public string menu;
    public string crushYourEnemyTotally;
    public string headShot;
    public string share;
    public string replay;
    public string getAReward;
    public string spinAgain;
    public string completeBlackList;
    public string dailyReward;
    public string comeBackDailyToGiftBetterReward;
    /// <summary>
    /// Daily reward labels go only from day1 to day5.
    /// </summary>
    public string day1;
    public string day2;
    public string day3;
    public string day4;
    public string day5;
    public string ok;
    public string setting;
    public string sound;
    public string music;
    public string control;
    public string language;
    public string restorePurchase;
    public string on;
    public string off;
    public string equip;
    public string unLockRandom;
}
