/*
 * Fills the game's UI labels and a set of public strings with text for the language selected in
 * GameController. Awake registers the first instance as the static instance. SetLanguageTxt looks
 * up the entry of dataLanguage.listLanguages at GameController.instance.language and copies its
 * contentLanguages strings into the string fields and into the inspector-assigned Text components,
 * adding a few fixed prefixes and suffixes. SetVipText sets vipPanel, which SetLanguageTxt reads
 * to pick a startForFree variant, and it opens the VIP access panel through UIManager when the
 * flag is true. Because the labels are written only when SetLanguageTxt runs, changing the
 * language or vipPanel has no effect on screen until it runs again.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageManager : MonoBehaviour
{
    /// <summary>
    /// Set only in Awake and only while null, so the first instance to wake keeps the slot and
    /// later instances never replace it; nothing shown here clears it.
    /// </summary>
    public static LanguageManager instance;

    /// <summary>
    /// Asset holding one entry per language in listLanguages, indexed directly by
    /// GameController.instance.language; an index outside the list makes the first lookup in
    /// SetLanguageTxt fail before any label changes.
    /// </summary>
    public ScriptableObjectLanguage dataLanguage;

    /// <summary>
    /// Chooses between the two startForFree variants in SetLanguageTxt: true takes element 1 and
    /// false takes element 0. It is read only when SetLanguageTxt runs, so changing it alone leaves
    /// the shown text as it was.
    /// </summary>
    public bool vipPanel;

    /// <summary>
    /// Public strings that SetLanguageTxt refreshes from the selected language. Only level and best
    /// through visitUs are assigned here; vip, access, blackList, outfit, bowStore, coinStore,
    /// share, replay and menu are not written by this class.
    /// </summary>
    public string level;
    public string vip;
    public string access;
    public string blackList;
    public string outfit;
    public string bowStore;
    public string coinStore;
    public string share;
    public string replay;
    public string menu;
    public string best;
    public string score;
    public string player;
    public string win;
    public string draw;
    public string left;
    public string right;
    public string visitUs;

    /// <summary>
    /// Each Text below is assigned in the inspector. Every one that SetLanguageTxt writes must be
    /// set, or the call stops at the first missing reference and leaves the remaining labels
    /// unchanged.
    /// </summary>
    [Header("Main Panel")]
    public Text modeCampain;
    public Text mode2Player;
    public Text vipMain;
    public Text blackListMain;
    public Text outfitMain;
    public Text bowStoreMain;
    public Text coinStoreMain;

    [Header("TakePhoto Panel")]
    public Text beatMeIfYouCan;
    public Text archer;

    [Header("VipAccess Panel")]
    public Text vipAccessVipAccessPanel;
    public Text vipHelmet;
    public Text dailyGift;
    public Text money;
    public Text removeAds;
    public Text startForFree;
    public Text daysFreeTrialThen0000PerWeek;

    [Header("ModeCampain")]
    public Text howToPlay;
    public Text killHim;

    [Header("Revive")]
    public Text continueTitle;
    public Text continueBtn;
    public Text noThankBtn;

    [Header("Mode 2 Player")]
    public Text time;

    [Header("EndWinModeCampain Panel")]
    public Text nextLevel;
    public Text menuEndWin;
    public Text bestScoreEndWin;
    public Text crushYourEnemyTotally;

    [Header("EndLoseModeCampain Panel")]
    public Text replayEndLose;
    public Text menuEndLose;
    public Text bestScoreEndLose;
    public Text shareEndLose;

    [Header("EndMode2Player Panel")]
    public Text player1EndPvP;
    public Text player2EndPvP;
    public Text score1EndPvP;
    public Text score2EndPvP;
    public Text headShot1EndPvP;
    public Text headShot2EndPvP;
    public Text shareEndPvp;
    public Text replayEndPvP;
    public Text menuEndPvp;

    [Header("BlackList Panel")]
    public Text blackListBlackListPanel;
    public Text list;
    public Text titleCompletBlackList;

    [Header("CompleteBlackList Panel")]
    public Text getAReward;
    public Text spinAgain;

    [Header("DailyBonus Panel")]
    public Text dailyReward;
    public Text comeBackDailyToGiftBetterReward;
    public Text day1;
    public Text day2;
    public Text day3;
    public Text day4;
    public Text day5;
    public Text ok;

    [Header("Setting Panel")]
    public Text setting;
    public Text sound;
    public Text music;
    public Text control;
    public Text language;
    public Text restorePurchase;
    public Text onSound;
    public Text onMusic;
    public Text vipSetting;
    public Text accessSetting;
    public Text offSound;
    public Text offMusic;

    [Header("GetNewWeapon")]
    public Text equip;
    public Text noThank;

    [Header("BowStore Panel")]
    public Text unLockRandom;
    public Text bowStoreBowStorePanel;

    [Header("Outfit Panel")]
    public Text outfitOutFitPanel;

    [Header("Noti Panel")]
    public Text notiNotiPanel;

    [Header("CoinStore Panel")]
    public Text coinStorePanel;

    private void Awake()
    {
        // Only the first instance registers itself; a later duplicate stays alive but is not
        // reachable through instance.
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Re-indexes listLanguages with the current GameController.instance.language on every
    /// assignment, so all fields come from one language only if that index does not change while
    /// the method runs. Assignments run top to bottom with no null checks, so a failure partway
    /// leaves earlier labels in the new language and later ones in the old.
    /// </summary>
    public void SetLanguageTxt()
    {
        level = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.level;
        best = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.best;
        score = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.score;
        player = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.player;
        win = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.win;
        draw = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.draw;
        left = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.left;
        right = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.right;
        visitUs = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.visitUs;

        modeCampain.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.modeCampain;
        mode2Player.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.mode2Player;
        // The VIP button on the main panel takes the expertPack entry, not a vip entry.
        vipMain.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.expertPack;
        outfitMain.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.outfit;
        bowStoreMain.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.bowStore;
        coinStoreMain.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.coinStore;
        blackListMain.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.blackList;

        // ToUpper with no argument upper-cases by the current culture's casing rules.
        vipHelmet.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.vipHelmet.ToUpper();
        // The percentage prefixes here and on the next line are fixed in code and are the same in
        // every language; only the words after them change.
        dailyGift.text = "130% " + dataLanguage.listLanguages[GameController.instance.language].contentLanguages.dailyGift;
        money.text = "120% " + dataLanguage.listLanguages[GameController.instance.language].contentLanguages.money;
        removeAds.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.removeAds;
        // With vipPanel true this reads startForFree[1], so the array needs at least two entries;
        // with false it reads startForFree[0] and needs at least one.
        startForFree.text = vipPanel == true ? dataLanguage.listLanguages[GameController.instance.language].contentLanguages.startForFree[1] : dataLanguage.listLanguages[GameController.instance.language].contentLanguages.startForFree[0];

        howToPlay.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.howToPlay;
        killHim.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.killHim;

        // The same continueTxt entry fills the title and the button; the title adds "?", so an
        // entry "Continue" shows "Continue?" on the title and "Continue" on the button.
        continueTitle.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.continueTxt + "?";
        continueBtn.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.continueTxt;
        noThankBtn.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.noThank;

        time.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.time;

        nextLevel.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.nextLevel;
        menuEndWin.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.menu;
        // Joins two separate entries with a space in fixed order, so best "Best" and score "Score"
        // give "Best Score"; languages that put these words the other way round still get this
        // order.
        bestScoreEndWin.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.best + " " + dataLanguage.listLanguages[GameController.instance.language].contentLanguages.score;
        crushYourEnemyTotally.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.crushYourEnemyTotally;

        // Both players' headshot and score labels take the same entries; only the player labels
        // below differ, by the number appended.
        headShot1EndPvP.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.headShot;
        headShot2EndPvP.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.headShot;
        score1EndPvP.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.score;
        score2EndPvP.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.score;
        // Appends the player number to the localized word, so player "Player" gives "Player 1"
        // here and "Player 2" on the next line.
        player1EndPvP.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.player + " 1";
        player2EndPvP.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.player + " 2";
        shareEndPvp.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.share;
        replayEndPvP.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.replay;
        menuEndPvp.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.menu;

        replayEndLose.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.replay;
        menuEndLose.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.menu;
        bestScoreEndLose.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.best + " " + dataLanguage.listLanguages[GameController.instance.language].contentLanguages.score;
        shareEndLose.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.share;

        getAReward.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.getAReward;
        spinAgain.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.spinAgain;
        titleCompletBlackList.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.completeBlackList;

        dailyReward.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.dailyReward;
        comeBackDailyToGiftBetterReward.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.comeBackDailyToGiftBetterReward;
        day1.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.day1;
        day2.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.day2;
        day3.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.day3;
        day4.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.day4;
        day5.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.day5;
        ok.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.ok;

        setting.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.setting;
        sound.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.sound;
        music.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.music;
        control.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.control;
        language.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.language;
        restorePurchase.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.restorePurchase;
        
        // Sound and music share the on and off entries.
        onSound.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.on;
        onMusic.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.on;
        offSound.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.off;
        // Only offMusic is upper-cased, so the two off labels can show different casing of the
        // same entry.
        offMusic.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.off.ToUpper();

        equip.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.equip;
        noThank.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.noThank;

        unLockRandom.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.unLockRandom;
        // The store and outfit panel titles take the same entries as the main panel buttons above,
        // so they always match.
        bowStoreBowStorePanel.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.bowStore;

        outfitOutFitPanel.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.outfit;

        coinStorePanel.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.coinStore;
    }

    /// <summary>
    /// Stores the flag for SetLanguageTxt and, when it is true, opens the VIP access panel through
    /// UIManager.instance; false only clears the flag. It does not call SetLanguageTxt, so
    /// startForFree keeps its old variant until that method runs again.
    /// </summary>
    public void SetVipText(bool hetTenDat)
    {
        vipPanel = hetTenDat;
        if (vipPanel)
        {
            UIManager.instance.PressedVipAccessBtnMainPanel();
        }
    }
}
