/*
 * Store slot views for bows and outfits, plus enums for gift state and outfit unlock goals.
 * UpdateMission sets canUse, shows the lock mask while locked, and recolours and relabels the slot
 * using upgrade levels from UpgradeManager. AccessoryUI also refreshes its goal progress from
 * saved counters. It returns itself when that goal is met but the outfit is still locked, so the
 * caller can act on it.
 */
using UnityEngine;
using UnityEngine.UI;

public enum StateGift
{
    Idle,
    Open
}

public enum MissionToAchiveOutFit
{
    None,
    KillNEnemy,
    NHeadshot,
    ShootNArrow
}

public class BowUI : MonoBehaviour
{
    public int ID;
    public string nameBow;
    public bool canUse;
    public bool isVipAccess;
    public bool isStarterPack;
    public bool isDailyMission;
    public bool isNoel;
    public GameObject mask;
    public GameObject character;
    public Transform pick;
    public Image shopSlotImg;
    public Text nameBowTxt;
    public Text pieceBowTxt;
    public Color lockColor;
    public Color unLockColor;
    public Color unLockColorTxt;

    public void UpdateMission(bool isUnlocked)
    {
        canUse = isUnlocked;
        mask.SetActive(!isUnlocked);
        SetColorBow();
        SetInfoBow();
    }

    public void SetInfoBow()
    {
        int level = UpgradeManager.instance.bowLevel[ID];
        // Level 0 shows the bare name; level 2 shows "name +2".
        nameBowTxt.text = level > 0 ? nameBow + " +" + level : nameBow;
        pieceBowTxt.text = "" + UpgradeManager.instance.bowPiece[ID];
    }

    public void SetColorBow()
    {
        shopSlotImg.color = canUse ? unLockColor : lockColor;
        nameBowTxt.color = canUse ? unLockColorTxt : lockColor;
    }

    public void SetColorBeforeRandom()
    {
        // Only the slot image takes the unlocked colour; the name text and canUse are left as they
        // are.
        shopSlotImg.color = unLockColor;
    }
}

public class AccessoryUI : MonoBehaviour
{
    public int ID;
    public string nameOutfit;
    public bool canUse;
    public bool isVipAccess;
    public bool isNoel;
    public GameObject mask;
    public Transform pick;
    public Image shopSlotImg;
    public Text nameOutfitTxt;
    public Color lockColor;
    public Color unLockColor;
    public string contentMission1;
    public string contentMission2;
    public string contentMission3;
    public int valueCurrent;
    public int valueMission;
    public MissionToAchiveOutFit missionToAchiveOutFit;

    public AccessoryUI UpdateMission(bool isUnlocked, int price)
    {
        switch (missionToAchiveOutFit)
        {
            case MissionToAchiveOutFit.KillNEnemy:
                // Progress is capped at valueMission, so 80 kills against a goal of 50 stores 50.
                // With the goal None, valueCurrent keeps its old value.
                valueCurrent = Mathf.Min(PlayerPrefs.GetInt("EnemyCount"), valueMission);
                break;
            case MissionToAchiveOutFit.NHeadshot:
                valueCurrent = Mathf.Min(PlayerPrefs.GetInt("HeadshotCount"), valueMission);
                break;
            case MissionToAchiveOutFit.ShootNArrow:
                valueCurrent = Mathf.Min(PlayerPrefs.GetInt("ArrowShootedCount"), valueMission);
                break;
        }
        canUse = isUnlocked;
        mask.SetActive(!isUnlocked);
        SetColorShopSlot();
        SetLevelOutfit();
        // The slot is returned only when it is locked and has a goal whose progress is reached.
        // Unlocked outfits and outfits without a goal give null.
        if (!isUnlocked && missionToAchiveOutFit != MissionToAchiveOutFit.None && valueCurrent >= valueMission)
        {
            return this;
        }
        return null;
    }

    public void SetLevelOutfit()
    {
        // outfitLevel is indexed by ID - 1, so outfit IDs must start at 1, whereas bows index
        // bowLevel by ID as is.
        int level = UpgradeManager.instance.outfitLevel[ID - 1];
        nameOutfitTxt.text = level > 0 ? nameOutfit + " +" + level : nameOutfit;
    }

    public void SetColorShopSlot()
    {
        shopSlotImg.color = canUse ? unLockColor : lockColor;
    }
}
