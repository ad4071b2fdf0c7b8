/*
 * Declares the game's state and mode enums and a scene singleton that holds player progress,
 * settings and the chosen background. Awake loads saved values, with gold read through
 * ObscuredPrefs. It then picks a random background index and derives the camera's half-extents in
 * world units. Other code reads and writes these fields through GameController.instance, so they
 * hold saved values only once Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public enum StateGame
{
    StartGame,
    RunningGame,
    EndGame
}

public enum Mode
{
    PvE,
    PvP
}

public class GameController : MonoBehaviour
{
    public static GameController instance;

    public GameObject[] bows;
    public OutfitOfPlayer[] outfitOfPlayers;
    public List<int> bow1;
    public List<int> bow2Discrete;
    public List<int> bow2Together;
    public List<int> bow3Discrete;
    public List<int> bow3Together;
    public Sprite[] bg;
    public Sprite[] cloud1;
    public Sprite[] cloud2;

    [HideInInspector] public int rdBG;
    [HideInInspector] public float width;
    [HideInInspector] public float height;

    [HideInInspector] public StateGame stateGame;
    [HideInInspector] public Mode modePlay;
    [HideInInspector] public int level;
    [HideInInspector] public int startLv;
    [HideInInspector] public int endLv;
    [HideInInspector] public int gold;
    [HideInInspector] public int maxGold;
    [HideInInspector] public int heal;
    [HideInInspector] public int shield;
    [HideInInspector] public int currentBow;
    [HideInInspector] public int currentOutfit;
    [HideInInspector] public int sound;
    [HideInInspector] public int music;
    [HideInInspector] public int control;
    [HideInInspector] public int language;
    [HideInInspector] public int isVipAccess;
    [HideInInspector] public int isPlayTutorial;
    [HideInInspector] public int bestScore;
    [HideInInspector] public int score;
    [HideInInspector] public int countWatchAdsBonus;

    [HideInInspector] public int exp;
    [HideInInspector] public int countPlay;
    [HideInInspector] public int score1;
    [HideInInspector] public int score2;
    [HideInInspector] public int headShot1;
    [HideInInspector] public int headShot2;
    [HideInInspector] public int countArrow;
    [HideInInspector] public int curBlackBlist;
    [HideInInspector] public int isSpawnSuperHintFire;
    [HideInInspector] public float timePlayCurMode2Player;
    [HideInInspector] public bool isShowRatePanel;
    [HideInInspector] public bool isPlayMode2Player;
    [HideInInspector] public bool isVideoReady;

    private void Awake()
    {
        // Only the first instance becomes the singleton; a later copy still loads every value
        // below but cannot be reached through instance.
        if (instance == null)
        {
            instance = this;
        }

        // PlayerPrefs keys that were never saved read as 0, so on a fresh install these start at
        // 0.
        level = PlayerPrefs.GetInt("Level");
        startLv = PlayerPrefs.GetInt("StartLv");
        endLv = PlayerPrefs.GetInt("EndLv");
        gold = ObscuredPrefs.GetInt("Gold");
        maxGold = PlayerPrefs.GetInt("MaxGold");
        heal = PlayerPrefs.GetInt("Heal");
        shield = PlayerPrefs.GetInt("Shield");
        currentBow = PlayerPrefs.GetInt("CurBow");
        currentOutfit = PlayerPrefs.GetInt("CurOutfit");
        sound = PlayerPrefs.GetInt("Sound");
        // Music is stored under the key "Audio".
        music = PlayerPrefs.GetInt("Audio");
        control = PlayerPrefs.GetInt("Control");
        language = PlayerPrefs.GetInt("Language");
        isVipAccess = PlayerPrefs.GetInt("IsVipAccess");
        isPlayTutorial = PlayerPrefs.GetInt("IsPlayTutorial");
        bestScore = PlayerPrefs.GetInt("BestScore");
        score = PlayerPrefs.GetInt("CurScore");

        // rdBG is always a valid index into bg: with 4 sprites it is 0 to 3. An empty bg gives 0,
        // because Random.Range returns min when min equals max.
        rdBG = Random.Range(0, bg.Length);
        // orthographicSize is half the view height in world units, and times aspect it gives half
        // the width. For example, size 5 at 16:9 gives a width of about 8.89.
        height = Camera.main.orthographicSize;
        width = height * Camera.main.aspect;
    }
}
