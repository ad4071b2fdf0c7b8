/// <summary>
/// Two enums: the kinds of goal a daily mission can set, and seven day slots, Day1 to Day7.
/// </summary>
public enum DailyMission
{
    PlayModeCampainNTime,
    PlayMode2PlayerNTime,
    ShareGameNTime,
    UseNHeal,
    UseNShield,
    WinAbsoluteNTime,
    ReachLevel,
    Earngold,
    UnlockBow,
    UnlockNBow,
    UnlockOutfit,
    UnlockNOutfit,
    BuyVipPack,
    WatchAdsNTimes,
    PassNLevel,
    CompleteAllMission
}

public enum Day
{
    Day1,
    Day2,
    Day3,
    Day4,
    Day5,
    Day6,
    Day7
}
