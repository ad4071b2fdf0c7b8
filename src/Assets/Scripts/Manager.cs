/*
 * Builds and clears the characters of a round: it turns the campaign level into difficulty
 * numbers, spawns the player, ordinary enemies and a boss under characterTF with a bow from the
 * bows array, and destroys them when the round ends. A start method (OnStartGameModeCampain or
 * OnStartGameMode2Player) resets shared state and calls SpawnStickManPlayer and the enemy
 * spawners. Each spawner instantiates a prefab, picks a position and facing from
 * GameController.instance.control, attaches and starts a bow, then starts the health bar and
 * animation. Boss spawning runs as two coroutines, a 1 second delay and then a 0.5 second jump-in,
 * which the end methods cancel with StopAllCoroutines. The end methods walk every child of
 * characterTF, so each child needs a StickMan component, and the campaign end methods also need
 * its bow set. State is shared through the static instance field, GameController.instance,
 * UIManager.instance and PlayerPrefs counters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Manager : MonoBehaviour
{
    /// <summary>
    /// Scene-wide access point. Awake assigns it only while it is still null, so if two Manager
    /// objects exist, the first to wake keeps it.
    /// </summary>
    public static Manager instance;

    /// <summary>
    /// Cleared by both start methods; nothing in this class sets it to true.
    /// </summary>
    public bool isEndGame;
    /// <summary>
    /// Cleared by both start methods alongside isEndGame.
    /// </summary>
    public bool isRevive;
    /// <summary>
    /// Base value and lower clamp bound for expEnough in OnStartGameModeCampain.
    /// </summary>
    public float startExpEnough;
    /// <summary>
    /// Base value and lower clamp bound for hpBoss; the upper bound is 450.
    /// </summary>
    public float startHp;
    /// <summary>
    /// Level bands read in Start: the first entry in array order whose endLv is at least the
    /// current level selects GameController.instance.curBlackBlist.
    /// </summary>
    public BlackList[] blackList;
    public Boss[] bosses;
    public Transform poolTF;
    /// <summary>
    /// Parent of every character spawned here; the end methods treat each child of it as a StickMan
    /// and destroy it.
    /// </summary>
    public Transform characterTF;

    /// <summary>
    /// Bow prefabs. Index 0 goes to ordinary enemies and to both PvP players,
    /// GameController.instance.currentBow picks the campaign player's bow, and
    /// UIManager.instance.bowBlackLists picks the boss's.
    /// </summary>
    public GameObject[] bows;
    /// <summary>
    /// Outfit table, indexed by GameController.instance.currentOutfit for the player and through
    /// UIManager.instance.outfitBlackLists for the boss.
    /// </summary>
    public OutfitOfPlayer[] outfitOfPlayers;

    /// <summary>
    /// Besides being cloned, its EnemyController supplies the spawn bounds (minXAndMinY,
    /// maxXAndMaxY and the postionEnemys areas) that enemy and boss placement both read.
    /// </summary>
    public GameObject enemyPrefab;
    public GameObject bossPrefab;
    public GameObject playerPrefab;

    public GameObject effectBloodBody;
    public GameObject effectBloodHead;

    public GameObject effectFireArrow;
    public GameObject effectIceArrow;
    public GameObject effectExplosionArrow;
    public GameObject effectSmallFire;
    public GameObject effectBigFire;
    public GameObject effectTeleport;

    /// <summary>
    /// Set by OnStartGameModeCampain from the level and handed to
    /// UIManager.instance.SetProgressBarLevel.
    /// </summary>
    public float expEnough;
    /// <summary>
    /// Boss health for the round, computed at campaign start and passed to BossController.OnStart.
    /// </summary>
    public float hpBoss;
    /// <summary>
    /// Enemy health for the round. It must be computed by OnStartGameModeCampain before any enemy
    /// spawns, because both enemy spawners pass it to EnemyController.OnStart.
    /// </summary>
    public float hpEnemy;
    public float damageEnemy;
    /// <summary>
    /// Boss damage before the bow-based reduction in CoroutineSpawnBoss.
    /// </summary>
    public float damageBoss;

    /// <summary>
    /// Set by SpawnStickManPlayer for the ID 1 character; OnEndWinGameCampain reads its bow, curHp
    /// and hp.
    /// </summary>
    [HideInInspector]
    public PlayerController player1;
    /// <summary>
    /// Set by SpawnStickManPlayer for the ID 2 character, which only the two-player start spawns.
    /// </summary>
    [HideInInspector]
    public PlayerController player2;

    /// <summary>
    /// Reset to false at campaign start; no method here reads it.
    /// </summary>
    public bool isSpawnBoss;

    /// <summary>
    /// Shown by chance at campaign start and hidden by every end method.
    /// </summary>
    public BarrierController barrier;

    public AudioSource audioGold;

    /// <summary>
    /// Publishes this component as instance. Awake runs before Start, so Start and later callers on
    /// other objects can reach it.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }


    // Start is called before the first frame update
    void Start()
    {
        // Stops at the first band that covers the level. For example, with endLv values 10, 20 and
        // 30 and level 12, index 1 is chosen. If no band matches, curBlackBlist keeps its previous
        // value.
        for (int i = 0; i < blackList.Length; i++)
        {
            if (GameController.instance.level <= blackList[i].endLv)
            {
                GameController.instance.curBlackBlist = i;
                break;
            }
        }
    }

    /// <summary>
    /// Spawns one enemy and returns its placement packed into a Vector3: x and y are the world
    /// position, and z is the spawn area index that OnStartGameModeCampain feeds into
    /// RespawnStickManEnemy. Outside tutorial state 1 the enemy uses the prefab's own position and
    /// area 0. In state 1 it picks area 0, 1 or 2 (the int overload of Random.Range excludes 3), a
    /// random x inside that area and the area's minimum y.
    /// </summary>
    public Vector3 SpawnStickManEnemy(bool isMove)
    {
        // The clone is made first because the area bounds below are read from the clone's
        // EnemyController.
        GameObject stickManEnemy = Instantiate(enemyPrefab, characterTF);
        float posX = enemyPrefab.transform.position.x;
        float posY = enemyPrefab.transform.position.y;
        int rdIdSpawn = 0;
        if (GameController.instance.isPlayTutorial == 1)
        {
            rdIdSpawn = Random.Range(0, 3);
            posX = Random.Range(stickManEnemy.GetComponent<EnemyController>().postionEnemys[rdIdSpawn].minXAndY.x, stickManEnemy.GetComponent<EnemyController>().postionEnemys[rdIdSpawn].maxXAndY.x);
            posY = stickManEnemy.GetComponent<EnemyController>().postionEnemys[rdIdSpawn].minXAndY.y;
        }

        stickManEnemy.GetComponent<StickMan>().isPlayer = false;
        // Stores the same area index that is returned in z.
        stickManEnemy.GetComponent<EnemyController>().idPostion = rdIdSpawn;
        // hpEnemy must already hold this round's value. The bow below is started only after this
        // call, so it reads the enemy's damage as it stands afterwards.
        stickManEnemy.GetComponent<EnemyController>().OnStart(3, hpEnemy);
        // Layout 0 keeps the computed x and aims left; any other control value mirrors x to the
        // other side and aims right. For example, posX 6 becomes -6 in the mirrored layout.
        if (GameController.instance.control == 0)
        {
            stickManEnemy.transform.position = new Vector3(posX, posY, 0);

            GameObject bow;

            // The bow is parented to bowParent, snapped to its origin, and then linked both ways
            // with the StickMan before OnStart.
            bow = Instantiate(bows[0], stickManEnemy.GetComponent<StickMan>().bowParent.transform);
            bow.transform.localPosition = Vector3.zero;
            bow.GetComponent<BowScript>().stickMan = stickManEnemy.GetComponent<StickMan>();
            stickManEnemy.GetComponent<StickMan>().dirFire = DirectionFire.Left;
            stickManEnemy.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
            bow.GetComponent<BowScript>().OnStart(stickManEnemy.GetComponent<EnemyController>().damage);
        }
        else
        {
            stickManEnemy.transform.position = new Vector3(-posX, posY, 0);
            // Enemies use unit scale in the mirrored layout, whereas player 1 gets an x scale of
            // -1 there.
            stickManEnemy.transform.localScale = Vector3.one;

            GameObject bow;
            bow = Instantiate(bows[0], stickManEnemy.GetComponent<StickMan>().bowParent.transform);
            bow.transform.localPosition = Vector3.zero;
            bow.GetComponent<BowScript>().stickMan = stickManEnemy.GetComponent<StickMan>();
            stickManEnemy.GetComponent<StickMan>().dirFire = DirectionFire.Right;
            stickManEnemy.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
            bow.GetComponent<BowScript>().OnStart(stickManEnemy.GetComponent<EnemyController>().damage);
        }
        
        stickManEnemy.GetComponent<StickMan>().SpawnHealthBar();
        SoundAndAudioManager.instance.SetAudio(stickManEnemy.GetComponent<StickMan>().audioSource);
        // For a moving enemy, child 1 is reparented under child 0 so that it follows child 0; this
        // relies on the prefab's child order.
        if (isMove)
        {
            stickManEnemy.transform.GetChild(1).parent = stickManEnemy.transform.GetChild(0);
        }
        stickManEnemy.GetComponent<StickMan>().isMove = isMove;
        // Animation starts last, after the bow, health bar, audio and movement flag are set.
        stickManEnemy.GetComponent<StickManAnimation>().OnStart();

        // The returned x has the same sign as the placed position, so RespawnStickManEnemy
        // receives a world x already in the current layout.
        if (GameController.instance.control == 0)
        {
            return new Vector3(posX, posY, rdIdSpawn);
        }
        else
        {
            return new Vector3(-posX, posY, rdIdSpawn);
        }
    }

    /// <summary>
    /// Spawns an extra enemy placed relative to a previous one, given that enemy's area index
    /// idPosY and world position prevPos. A static enemy always goes to a different area than
    /// idPosY: 0 leads to 1 or 2, 1 to 2 or 0, and 2 to 0 or 1. Its x is either random across the
    /// full range or prevPos.x shifted by a random distance and clamped to the range. A moving
    /// enemy instead steps 6.5 units along x. Any idPosY outside 0 to 2 leaves x at 0 and area 0.
    /// </summary>
    public void RespawnStickManEnemy(int idPosY, Vector2 prevPos, bool isMove)
    {
        float posX = 0;
        float posY = 0;

        int rdIdPosY = 0;
        float diff = 0;
        // Layout 0 uses the bounds as stored. The else branch uses them negated, so each right
        // shift becomes a left shift and each upper clamp becomes a lower one.
        if (GameController.instance.control == 0)
        {
            if (!isMove)
            {
                switch (idPosY)
                {
                    case 0:
                        // Gives 1 or 2. Area 2 takes a random x over the whole range; area 1 moves
                        // 5 to 10 units right of the previous enemy, capped at maxXAndMaxY.x.
                        rdIdPosY = Random.Range(1, 3);
                        if (rdIdPosY == 2)
                        {
                            posX = Random.Range(enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x, enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x);
                        }
                        else
                        {
                            diff = Random.Range(5f, 10f);
                            posX = prevPos.x + diff;
                            if (posX > enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x)
                            {
                                posX = enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x;
                            }
                        }
                        break;
                    case 1:
                        // Even chance between area 2, placed 5 to 10 units right of prevPos, and
                        // area 0, placed 5 to 10 units left. For example, prevPos.x 3 and diff 7
                        // give 10 for area 2, clamped down to maxXAndMaxY.x if that is smaller.
                        int rdCase = Random.Range(0, 2);
                        switch (rdCase)
                        {
                            case 0:
                                //khu 2
                                rdIdPosY = 2;
                                diff = Random.Range(5f, 10f);
                                posX = prevPos.x + diff;
                                if (posX > enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x)
                                {
                                    posX = enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x;
                                }
                                break;
                            case 1:
                                // khu 0
                                rdIdPosY = 0;
                                diff = Random.Range(5f, 10f);
                                posX = prevPos.x - diff;
                                if (posX < enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x)
                                {
                                    posX = enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x;
                                }
                                break;
                        }
                        break;
                    case 2:
                        // Even chance between area 0 with a random x over the whole range and area
                        // 1 placed 5 to 10 units left of prevPos, held at minXAndMinY.x.
                        int rdCase2 = Random.Range(0, 2);
                        switch (rdCase2)
                        {
                            case 0:
                                //khu 0
                                rdIdPosY = 0;
                                posX = Random.Range(enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x, enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x);
                                break;
                            case 1:
                                // khu 1
                                rdIdPosY = 1;
                                diff = Random.Range(5f, 10f);
                                posX = prevPos.x - diff;
                                if (posX < enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x)
                                {
                                    posX = enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x;
                                }
                                break;
                        }
                        break;
                }
            }
            else
            {
                // Moving enemies step 6.5 units right unless that would pass maxXAndMaxY.x, in
                // which case they step left. For example, prevPos.x 5 with a maximum of 8 gives
                // 11.5, which is too far, so x becomes -1.5. rdIdPosY is not reassigned on this
                // path, so area 0 supplies y.
                if (prevPos.x + 6.5f > enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x)
                {
                    posX = prevPos.x - 6.5f;
                }
                else
                {
                    posX = prevPos.x + 6.5f;
                }
            }

            // Every placement takes its y from the minimum y of the chosen area, so only x varies
            // within an area.
            posY = enemyPrefab.GetComponent<EnemyController>().postionEnemys[rdIdPosY].minXAndY.y;
        }
        else
        {
            if (!isMove)
            {
                switch (idPosY)
                {
                    case 0:
                        // Mirror of the layout 0 case. Area 2 takes a random x between the negated
                        // bounds; area 1 moves 0 to 10 units left of prevPos, held at
                        // -maxXAndMaxY.x.
                        rdIdPosY = Random.Range(1, 3);
                        if (rdIdPosY == 2)
                        {
                            posX = Random.Range(-enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x, -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x);
                        }
                        else
                        {
                            diff = Random.Range(0f, 10f);
                            posX = prevPos.x - diff;
                            if (posX < -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x)
                            {
                                posX = -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x;
                            }
                        }
                        break;
                    case 1:
                        int rdCase = Random.Range(0, 2);
                        switch (rdCase)
                        {
                            // Area 2 sits 5 to 10 units left of prevPos and area 0 sits 5 to 10
                            // units right, each held inside the negated range.
                            case 0:
                                rdIdPosY = 2;
                                diff = Random.Range(5f, 10f);
                                posX = prevPos.x - diff;
                                if (posX < -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x)
                                {
                                    posX = -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x;
                                }
                                break;
                            case 1:
                                rdIdPosY = 0;
                                diff = Random.Range(5f, 10f);
                                posX = prevPos.x + diff;
                                if (posX > -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x)
                                {
                                    posX = -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x;
                                }
                                break;
                        }
                        break;
                    case 2:
                        int rdCase2 = Random.Range(0, 2);
                        switch (rdCase2)
                        {
                            case 0:
                                rdIdPosY = 0;
                                posX = Random.Range(-enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x, -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x);
                                break;
                            case 1:
                                rdIdPosY = 1;
                                diff = Random.Range(5f, 10f);
                                posX = prevPos.x + diff;
                                if (posX > -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x)
                                {
                                    posX = -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x;
                                }
                                break;
                        }
                        break;
                }
            }
            else
            {
                // The mirrored moving step checks against -minXAndMinY.x, the upper edge of the
                // negated range, and here the area is drawn at random from 0 to 2.
                if (prevPos.x + 6.5f > -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x)
                {
                    posX = prevPos.x - 6.5f;
                }
                else
                {
                    posX = prevPos.x + 6.5f;
                }
                rdIdPosY = Random.Range(0, 3);
            }

            posY = enemyPrefab.GetComponent<EnemyController>().postionEnemys[rdIdPosY].minXAndY.y;
        }


        // Placement is settled before the clone is made. The setup that follows matches
        // SpawnStickManEnemy, except that posX is already signed for the layout and is used as is
        // in both branches.
        GameObject stickManEnemy = Instantiate(enemyPrefab, characterTF);
        stickManEnemy.GetComponent<StickMan>().isPlayer = false;
        stickManEnemy.GetComponent<EnemyController>().idPostion = rdIdPosY;
        stickManEnemy.GetComponent<EnemyController>().OnStart(3, hpEnemy);
        if (GameController.instance.control == 0)
        {
            stickManEnemy.transform.position = new Vector3(posX, posY, 0);
            GameObject bow;
            bow = Instantiate(bows[0], stickManEnemy.GetComponent<StickMan>().bowParent.transform);
            bow.transform.localPosition = Vector3.zero;
            bow.GetComponent<BowScript>().stickMan = stickManEnemy.GetComponent<StickMan>();
            stickManEnemy.GetComponent<StickMan>().dirFire = DirectionFire.Left;
            stickManEnemy.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
            bow.GetComponent<BowScript>().OnStart(stickManEnemy.GetComponent<EnemyController>().damage);
        }
        else
        {
            stickManEnemy.transform.position = new Vector3(posX, posY, 0);
            stickManEnemy.transform.localScale = Vector3.one;

            GameObject bow;
            bow = Instantiate(bows[0], stickManEnemy.GetComponent<StickMan>().bowParent.transform);
            bow.transform.localPosition = Vector3.zero;
            bow.GetComponent<BowScript>().stickMan = stickManEnemy.GetComponent<StickMan>();
            stickManEnemy.GetComponent<StickMan>().dirFire = DirectionFire.Right;
            stickManEnemy.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
            bow.GetComponent<BowScript>().OnStart(stickManEnemy.GetComponent<EnemyController>().damage);

        }

        SoundAndAudioManager.instance.SetAudio(stickManEnemy.GetComponent<StickMan>().audioSource);
        if (isMove)
        {
            stickManEnemy.transform.GetChild(1).parent = stickManEnemy.transform.GetChild(0);
        }
        stickManEnemy.GetComponent<StickMan>().isMove = isMove;
        stickManEnemy.GetComponent<StickMan>().SpawnHealthBar();
        stickManEnemy.GetComponent<StickManAnimation>().OnStart();
    }

    /// <summary>
    /// Returns at once. The boss appears about 1 second later through CoroutineSpawnBoss, and
    /// StopAllCoroutines on this component cancels it before then.
    /// </summary>
    public void SpawnStickManBoss(int idPosY, Vector2 prevPos, bool isMove)
    {
        StartCoroutine(CoroutineSpawnBoss(idPosY, prevPos, isMove));
    }
    /// <summary>
    /// Creates the boss after a 1 second wait, sets its damage and health, dresses it, and places
    /// it with the same area rules as RespawnStickManEnemy, with the differences noted below. It
    /// then plays a 0.5 second spin-and-jump entrance on child 0; OnBossEndAppear finishes the
    /// remaining setup.
    /// </summary>
    public IEnumerator CoroutineSpawnBoss(int idPosY, Vector2 prevPos, bool isMove)
    {
        yield return new WaitForSeconds(1f);
        float posX = 0;
        float posY = 0;

        int rdIdPosY = 0;
        float diff = 0;
        if (GameController.instance.control == 0)
        {
            // The scale is written onto bossPrefab itself before Instantiate, so the clone copies
            // it: x scale -1 in layout 0, and 1 otherwise.
            bossPrefab.transform.localScale = new Vector3(-1f, 1f, 1f);
        }
        else
        {
            bossPrefab.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        GameObject bossStickMan = Instantiate(bossPrefab, characterTF);

        // Bosses whose bow fires several arrows deal less damage per arrow: triple arrows divide
        // by 2.5 and double arrows by 1.5, so a damageBoss of 3.15 becomes 1.26 or 2.1. The bow
        // index is bowBlackLists at (level - startLv) % (endLv - startLv + 1); with startLv 11,
        // endLv 20 and level 14 that is 3 % 10 = 3.
        float damage = this.damageBoss;
        if (bows[UIManager.instance.bowBlackLists[(GameController.instance.level - GameController.instance.startLv) % (GameController.instance.endLv - GameController.instance.startLv + 1)]].GetComponent<BowScript>().isTrippleArrowDiscrete
            || bows[UIManager.instance.bowBlackLists[(GameController.instance.level - GameController.instance.startLv) % (GameController.instance.endLv - GameController.instance.startLv + 1)]].GetComponent<BowScript>().isTrippleArrowTogether)
        {
            damage /= 2.5f;
        }
        else if (bows[UIManager.instance.bowBlackLists[(GameController.instance.level - GameController.instance.startLv) % (GameController.instance.endLv - GameController.instance.startLv + 1)]].GetComponent<BowScript>().isDoubleArrowDiscrete
            || bows[UIManager.instance.bowBlackLists[(GameController.instance.level - GameController.instance.startLv) % (GameController.instance.endLv - GameController.instance.startLv + 1)]].GetComponent<BowScript>().isDoubleArrowTogether)
        {
            damage /= 1.5f;
        }
        // Damage and health go to BossController before the StickMan flags are set.
        bossStickMan.GetComponent<BossController>().OnStart(damage, hpBoss);
        bossStickMan.GetComponent<StickMan>().isPlayer = false;
        bossStickMan.GetComponent<StickMan>().isMove = isMove;
        // isJump stays true through the entrance and is cleared by OnBossEndAppear.
        bossStickMan.GetComponent<StickMan>().isJump = true;
        SoundAndAudioManager.instance.SetAudio(bossStickMan.GetComponent<StickMan>().audioSource);

        // The boss outfit uses the same modulo index into outfitBlackLists. Unlike the player's
        // outfit, AddHp is not called on it.
        GameObject outfit = Instantiate(outfitOfPlayers[UIManager.instance.outfitBlackLists[(GameController.instance.level - GameController.instance.startLv) % (GameController.instance.endLv - GameController.instance.startLv + 1)]].outfit, bossStickMan.GetComponent<StickMan>().transform);

        outfit.GetComponent<OufitController>().stickMan = bossStickMan.transform;
        outfit.GetComponent<OufitController>().SetOutfit();
        outfit.GetComponent<OufitController>().AddHelmet();

        if (GameController.instance.control == 0)
        {

            if (!isMove)
            {
                switch (idPosY)
                {
                    case 0:
                        rdIdPosY = Random.Range(1, 3);
                        // This differs from RespawnStickManEnemy: area 2 draws x from
                        // postionEnemys[2]'s own bounds, and the area 1 shift ranges from 0 to 10
                        // units instead of 5 to 10.
                        if (rdIdPosY == 2)
                        {
                            posX = Random.Range(enemyPrefab.GetComponent<EnemyController>().postionEnemys[2].minXAndY.x, enemyPrefab.GetComponent<EnemyController>().postionEnemys[2].maxXAndY.x);
                        }
                        else
                        {
                            diff = Random.Range(0f, 10f);
                            posX = prevPos.x + diff;
                            if (posX > enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x)
                            {
                                posX = enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x;
                            }
                        }
                        break;
                    case 1:
                        int rdCase = Random.Range(0, 2);
                        switch (rdCase)
                        {
                            case 0:
                                //khu 2
                                rdIdPosY = 2;
                                diff = Random.Range(5f, 10f);
                                posX = prevPos.x + diff;
                                if (posX > enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x)
                                {
                                    posX = enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x;
                                }
                                break;
                            case 1:
                                // khu 0
                                rdIdPosY = 0;
                                diff = Random.Range(5f, 10f);
                                posX = prevPos.x - diff;
                                if (posX < enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x)
                                {
                                    posX = enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x;
                                }
                                break;
                        }
                        break;
                    case 2:
                        int rdCase2 = Random.Range(0, 2);
                        switch (rdCase2)
                        {
                            case 0:
                                //khu 0
                                rdIdPosY = 0;
                                posX = Random.Range(enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x, enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x);
                                break;
                            case 1:
                                // khu 1
                                rdIdPosY = 1;
                                diff = Random.Range(5f, 10f);
                                posX = prevPos.x - diff;
                                if (posX < enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x)
                                {
                                    posX = enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x;
                                }
                                break;
                        }
                        break;
                }
            }
            else
            {
                // Same 6.5 unit step as for moving enemies, and the area stays 0 in this layout.
                if (prevPos.x + 6.5f > enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x)
                {
                    posX = prevPos.x - 6.5f;
                }
                else
                {
                    posX = prevPos.x + 6.5f;
                }
            }
            posY = enemyPrefab.GetComponent<EnemyController>().postionEnemys[rdIdPosY].minXAndY.y;

            bossStickMan.transform.position = new Vector3(posX, posY, 0);
            // The root sits at the final spot while child 0 is offset so it begins at world x
            // width + 2. With a root x scale of -1, a local x of -(width + 2 - posX) becomes
            // +(width + 2 - posX) in world space. For width 10 and posX 4 the local offset is -8,
            // which is +8 in world space, giving x 12 if characterTF is unscaled.
            bossStickMan.transform.GetChild(0).localPosition = new Vector3(-(GameController.instance.width + 2 - posX), 0, 0);

            GameObject bow;
            bow = Instantiate(bows[UIManager.instance.bowBlackLists[(GameController.instance.level - GameController.instance.startLv) % (GameController.instance.endLv - GameController.instance.startLv + 1)]], bossStickMan.GetComponent<StickMan>().bowParent.transform);
            bow.transform.localPosition = Vector3.zero;
            bow.GetComponent<BowScript>().stickMan = bossStickMan.GetComponent<StickMan>();
            bossStickMan.GetComponent<StickMan>().dirFire = DirectionFire.Left;
            bossStickMan.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
            // Both tweens last 0.5 seconds: child 0 spins a full turn while it jumps back to local
            // zero with jump power 10 in one hop. OnBossEndAppear waits the same 0.5 seconds.
            bossStickMan.transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, -360), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear);
            bossStickMan.transform.GetChild(0).DOLocalJump(Vector3.zero, 10, 1, 0.5f).SetEase(Ease.Linear);
            // The bow is started after BossController.OnStart has received the reduced damage, and
            // it reads the controller's damage value.
            bow.GetComponent<BowScript>().OnStart(bossStickMan.GetComponent<BossController>().damage);
        }
        else
        {

            if (!isMove)
            {
                switch (idPosY)
                {
                    case 0:
                        rdIdPosY = Random.Range(1, 3);
                        if (rdIdPosY == 2)
                        {
                            // Mirrored equivalents of the layout 0 cases: x values are negated and
                            // shifts run the other way.
                            posX = Random.Range(-enemyPrefab.GetComponent<EnemyController>().postionEnemys[2].minXAndY.x, -enemyPrefab.GetComponent<EnemyController>().postionEnemys[2].maxXAndY.x);
                        }
                        else
                        {
                            diff = Random.Range(0f, 10f);
                            posX = prevPos.x - diff;
                            if (posX < -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x)
                            {
                                posX = -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x;
                            }
                        }
                        break;
                    case 1:
                        int rdCase = Random.Range(0, 2);
                        switch (rdCase)
                        {
                            case 0:
                                rdIdPosY = 2;
                                diff = Random.Range(5f, 10f);
                                posX = prevPos.x - diff;
                                if (posX < -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x)
                                {
                                    posX = -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x;
                                }
                                break;
                            case 1:
                                rdIdPosY = 0;
                                diff = Random.Range(5f, 10f);
                                posX = prevPos.x + diff;
                                if (posX > -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x)
                                {
                                    posX = -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x;
                                }
                                break;
                        }
                        break;
                    case 2:
                        int rdCase2 = Random.Range(0, 2);
                        switch (rdCase2)
                        {
                            case 0:
                                rdIdPosY = 0;
                                posX = Random.Range(-enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x, -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x);
                                break;
                            case 1:
                                rdIdPosY = 1;
                                diff = Random.Range(5f, 10f);
                                posX = prevPos.x + diff;
                                if (posX > -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x)
                                {
                                    posX = -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x;
                                }
                                break;
                        }
                        break;
                }
            }
            else
            {
                if (prevPos.x + 6.5f > -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x)
                {
                    posX = prevPos.x - 6.5f;
                }
                else
                {
                    posX = prevPos.x + 6.5f;
                }
                // As with enemies, the mirrored moving path draws its area at random.
                rdIdPosY = Random.Range(0, 3);
            }
            posY = enemyPrefab.GetComponent<EnemyController>().postionEnemys[rdIdPosY].minXAndY.y;

            bossStickMan.transform.position = new Vector3(posX, posY, 0);
            // Mirrored entrance offset. With unit root scale, a local x of -(width + 2 + posX)
            // puts child 0 at world x -(width + 2); for width 10 and posX -4 the local offset is
            // -8 and the start is -12.
            bossStickMan.transform.GetChild(0).localPosition = new Vector3(-(GameController.instance.width + 2 + posX), 0, 0);


            GameObject bow;
            bow = Instantiate(bows[UIManager.instance.bowBlackLists[(GameController.instance.level - GameController.instance.startLv) % (GameController.instance.endLv - GameController.instance.startLv + 1)]], bossStickMan.GetComponent<StickMan>().bowParent.transform);
            bow.transform.localPosition = Vector3.zero;
            bow.GetComponent<BowScript>().stickMan = bossStickMan.GetComponent<StickMan>();
            bossStickMan.GetComponent<StickMan>().dirFire = DirectionFire.Right;
            bossStickMan.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
            bossStickMan.transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, -360), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear);
            bossStickMan.transform.GetChild(0).DOLocalJump(Vector3.zero, 10, 1, 0.5f).SetEase(Ease.Linear);
            bow.GetComponent<BowScript>().OnStart(bossStickMan.GetComponent<BossController>().damage);

        }
        // The finishing steps wait in a second coroutine; isMove is assigned again here with the
        // same value as earlier.
        StartCoroutine(OnBossEndAppear(bossStickMan));
        bossStickMan.GetComponent<StickMan>().isMove = isMove;
    }

    /// <summary>
    /// Runs 0.5 seconds after the entrance tweens start, matching their length. It then completes
    /// what the spawn left out: reparenting for a moving boss, the UI notice, the health bar, the
    /// animation, and clearing isJump.
    /// </summary>
    public IEnumerator OnBossEndAppear(GameObject bossStickMan)
    {
        yield return new WaitForSeconds(0.5f);
        if (bossStickMan.GetComponent<StickMan>().isMove)
        {
            // Child 1 is moved under child 0 only now, after the jump has brought child 0 back to
            // local zero.
            bossStickMan.transform.GetChild(1).parent = bossStickMan.transform.GetChild(0);
        }
        UIManager.instance.OnBossEndAppear();
        bossStickMan.GetComponent<BossController>().SpawnHealthBar();
        bossStickMan.GetComponent<StickManAnimation>().OnStart();
        bossStickMan.GetComponent<StickMan>().isJump = false;
    }

    /// <summary>
    /// Spawns the player with ID 1 or ID 2. Player 1 takes the prefab position, or a random one in
    /// its bounds with y no higher than -2 when the tutorial flag is not 0; in PvE it also gets the
    /// equipped outfit and bow and may move. Player 2 always takes a random position in the full
    /// bounds with bows[0]. The finished PlayerController is stored in player1 or player2.
    /// </summary>
    public void SpawnStickManPlayer(bool isPlayer1, bool isMove, bool isSpawnShield)
    {
        if (isPlayer1)
        {
            float posX = playerPrefab.transform.position.x;
            float posY = playerPrefab.transform.position.y;
            GameObject player = Instantiate(playerPrefab, characterTF);
            player.GetComponent<StickMan>().isPlayer = true;
            player.GetComponent<StickMan>().ID = 1;

            // Every call inside this class passes false for isSpawnShield.
            if (isSpawnShield)
            {
                player.GetComponent<StickMan>().GetShieldItem(5, true);
            }
            if (GameController.instance.isPlayTutorial != 0)
            {
                posX = Random.Range(player.GetComponent<PlayerController>().minXAndMinY.x, player.GetComponent<PlayerController>().maxXAndMaxY.x);
                posY = Random.Range(player.GetComponent<PlayerController>().minXAndMinY.y, -2f);
            }


            if (GameController.instance.modePlay == Mode.PvE)
            {
                // A negative currentOutfit skips the outfit. Otherwise the outfit is attached and
                // hp rises by 2 per upgrade level of that outfit, so level 3 adds 6. hp is raised
                // before SpawnHealthBar runs further down.
                if (GameController.instance.currentOutfit >= 0)
                {
                    GameObject outfit = Instantiate(outfitOfPlayers[GameController.instance.currentOutfit].outfit, player.GetComponent<StickMan>().transform);

                    outfit.GetComponent<OufitController>().stickMan = player.transform;
                    outfit.GetComponent<OufitController>().SetOutfit();
                    outfit.GetComponent<OufitController>().AddHelmet();
                    outfit.GetComponent<OufitController>().AddHp();
                    player.GetComponent<StickMan>().hp += 2 * UpgradeManager.instance.outfitLevel[GameController.instance.currentOutfit];
                }
            }
            // Layout 0 puts player 1 at the computed x aiming right; the mirrored layout negates
            // x, flips the x scale to -1 and aims left.
            if (GameController.instance.control == 0)
            {
                player.transform.position = new Vector3(posX, posY, 0);
                player.GetComponent<StickMan>().dirFire = DirectionFire.Right;
                GameObject bow;
                // Only PvE uses the chosen bow and applies isMove; PvP players always get bows[0]
                // and never move.
                if (GameController.instance.modePlay == Mode.PvE)
                {
                    bow = Instantiate(bows[GameController.instance.currentBow], player.GetComponent<StickMan>().bowParent.transform);
                    if (isMove)
                    {
                        player.transform.GetChild(1).parent = player.transform.GetChild(0);
                    }
                    player.GetComponent<StickMan>().isMove = isMove;
                }
                else
                {
                    bow = Instantiate(bows[0], player.GetComponent<StickMan>().bowParent.transform);
                }

                bow.transform.localPosition = Vector3.zero;
                bow.GetComponent<BowScript>().stickMan = player.GetComponent<StickMan>();
                player.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
                // Players start their bow without a damage argument, unlike enemies and bosses.
                bow.GetComponent<BowScript>().OnStart();
            }
            else
            {
                player.GetComponent<StickMan>().dirFire = DirectionFire.Left;
                player.transform.position = new Vector3(-posX, posY, 0);
                player.transform.localScale = new Vector3(-1f, 1, 1);
                GameObject bow;
                if (GameController.instance.modePlay == Mode.PvE)
                {
                    bow = Instantiate(bows[GameController.instance.currentBow], player.GetComponent<StickMan>().bowParent.transform);
                    if (isMove)
                    {
                        player.transform.GetChild(1).parent = player.transform.GetChild(0);
                    }
                    player.GetComponent<StickMan>().isMove = isMove;
                }
                else
                {
                    bow = Instantiate(bows[0], player.GetComponent<StickMan>().bowParent.transform);

                }

                bow.transform.localPosition = Vector3.zero;
                bow.GetComponent<BowScript>().stickMan = player.GetComponent<StickMan>();
                player.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
                bow.GetComponent<BowScript>().OnStart();
            }

            player1 = player.GetComponent<PlayerController>();
            player.GetComponent<StickMan>().SpawnHealthBar();
            player.GetComponent<StickManAnimation>().OnStart();
            SoundAndAudioManager.instance.SetAudio(player.GetComponent<StickMan>().audioSource);
        }
        else
        {
            GameObject player = Instantiate(playerPrefab, characterTF);
            // Position is random across the full bounds on both axes, unlike player 1.
            float posX = Random.Range(player.GetComponent<PlayerController>().minXAndMinY.x, player.GetComponent<PlayerController>().maxXAndMaxY.x);
            float posY = Random.Range(player.GetComponent<PlayerController>().minXAndMinY.y, player.GetComponent<PlayerController>().maxXAndMaxY.y);
            player.GetComponent<StickMan>().isPlayer = true;
            player.GetComponent<StickMan>().ID = 2;

            if (isSpawnShield)
            {
                player.GetComponent<StickMan>().GetShieldItem(2, true);
            }
            // Player 2 stands on the side opposite player 1: in layout 0 at -posX with x scale -1
            // aiming left, and in the mirrored layout at posX aiming right.
            if (GameController.instance.control == 0)
            {
                player.GetComponent<StickMan>().dirFire = DirectionFire.Left;
                player.transform.position = new Vector3(-posX, posY, 0);
                player.transform.localScale = new Vector3(-1f, 1, 1);

                GameObject bow;
                bow = Instantiate(bows[0], player.GetComponent<StickMan>().bowParent.transform);
                bow.transform.localPosition = Vector3.zero;
                bow.GetComponent<BowScript>().stickMan = player.GetComponent<StickMan>();
                player.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
                bow.GetComponent<BowScript>().OnStart();
            }
            else
            {
                player.GetComponent<StickMan>().dirFire = DirectionFire.Right;
                player.transform.position = new Vector3(posX, posY, 0);

                GameObject bow;
                bow = Instantiate(bows[0], player.GetComponent<StickMan>().bowParent.transform);
                bow.transform.localPosition = Vector3.zero;
                bow.GetComponent<BowScript>().stickMan = player.GetComponent<StickMan>();
                player.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
                bow.GetComponent<BowScript>().OnStart();
            }

            player2 = player.GetComponent<PlayerController>();
            player.GetComponent<StickMan>().SpawnHealthBar();
            player.GetComponent<StickManAnimation>().OnStart();
            SoundAndAudioManager.instance.SetAudio(player.GetComponent<StickMan>().audioSource);
        }
    }

    /// <summary>
    /// Sets up a campaign round: it resets flags and exp, derives expEnough, hpEnemy, hpBoss and
    /// damageBoss from the level, and then spawns the player and enemies. The numbers are computed
    /// before any spawn because the enemy spawners read hpEnemy.
    /// </summary>
    public void OnStartGameModeCampain()
    {
        Debug.Log("Level :" + GameController.instance.level);
        isEndGame = false;
        isRevive = false;
        isSpawnBoss = false;
        GameController.instance.modePlay = Mode.PvE;
        GameController.instance.exp = 0;


        // The exp target grows 5 percent per level from startExpEnough, is capped at 15, and is
        // then rounded. From level 30 on it gains 1 plus one per full 10 levels above 30 (integer
        // division). With startExpEnough 5 and level 35: 5 × 1.05^34 ≈ 26.3, capped to 15, plus 1
        // + 0 gives 16; level 45 gives 17.
        expEnough = Mathf.Clamp(startExpEnough * Mathf.Pow(1.05f, GameController.instance.level - 1), startExpEnough, 15);

        expEnough = Mathf.RoundToInt(expEnough);
        if (GameController.instance.level >= 30)
        {
            expEnough += 1 + (GameController.instance.level - 30) / 10;
        }

        // Enemy health is 6 up to level 30.
        hpEnemy = 6;

        if (GameController.instance.level > 100)
        {
            // Above level 100, the level-100 value round(2 + 0.99^99 × 0.3 × 99) = 13 grows by
            // 0.15 per level, so level 120 gives 16.
            hpEnemy = Mathf.Round(2 + Mathf.Pow(0.99f, 99) * 0.3f * 99) + 0.15f * (GameController.instance.level - 100);
        }
        else if (GameController.instance.level > 30)
        {
            // From level 31 to 100, health is round(2 + 0.99^(level-1) × 0.3 × (level-1)). Level
            // 31 gives 9 and level 50 gives 11, so health jumps from 6 to 9 at level 31.
            hpEnemy = Mathf.Round(2 + Mathf.Pow(0.99f, (GameController.instance.level - 1)) * 0.3f * (GameController.instance.level - 1));
        }
        // Boss health adds 3 per level to startHp, capped at 450 and truncated to a whole number;
        // with startHp 20, level 10 gives 47.
        hpBoss = (int)Mathf.Clamp(startHp + 3 * (GameController.instance.level - 1), startHp, 450);


        if (GameController.instance.level <= 100)
        {
            // Boss damage is 3.05 at level 1, and its extra part grows 5 percent per level,
            // reaching about 9.26 at level 100. Beyond that it adds 0.05 per level.
            damageBoss = 3 + Mathf.Pow(1.05f, GameController.instance.level - 1) * 0.05f;
        }
        else
        {
            damageBoss = 3 + Mathf.Pow(1.05f, 99) * 0.05f + (GameController.instance.level - 100) * 0.05f;

        }

        // The progress bar gets the final exp target, after rounding and the level-30 bonus.
        UIManager.instance.SetProgressBarLevel(expEnough);

        // Level 1 has no barrier roll and no moving layout.
        if (GameController.instance.level > 1)
        {
            // Barrier chance in percent is 5 + 2 × level, held between 5 and 50. At level 10 it is
            // 25, and Random.Range(0, 100) returns 0 to 99, so 25 of the 100 values pass.
            int percentSpawnBarrier = Mathf.Clamp(5 + GameController.instance.level * 2, 5, 50);
            int rdSpawnBarrier = Random.Range(0, 100);
            if (rdSpawnBarrier < percentSpawnBarrier)
            {
                barrier.OnStart();
                barrier.gameObject.SetActive(true);
            }

            // A second, independent roll at 2 × level percent, capped at 50, chooses the moving
            // layout: a moving player and one moving enemy.
            rdSpawnBarrier = Random.Range(0, 100);
            int percendSpawnShieldItem = Mathf.Clamp(2 * GameController.instance.level, 0, 50);
            if (rdSpawnBarrier < percendSpawnShieldItem)
            {
                SpawnStickManPlayer(true, true, false);
                SpawnStickManEnemy(true);
            }
            else
            {
                SpawnStickManPlayer(true, false, false);
                // Above level 30 a static round gets a second enemy, placed from the first enemy's
                // packed return value: z gives its area, and x and y give its position.
                if (GameController.instance.level > 30)
                {
                    Vector3 enemyStart = SpawnStickManEnemy(false);
                    RespawnStickManEnemy((int)enemyStart.z, new Vector2(enemyStart.x, enemyStart.y), false);
                }
                else
                {
                    SpawnStickManEnemy(false);
                }
            }
        }
        else
        {
            SpawnStickManPlayer(true, false, false);
            if (GameController.instance.level > 30)
            {
                Vector3 enemyStart = SpawnStickManEnemy(false);
                RespawnStickManEnemy((int)enemyStart.z, new Vector2(enemyStart.x, enemyStart.y), false);
            }
            else
            {
                SpawnStickManEnemy(false);
            }
        }

    }

    /// <summary>
    /// Starts a two-player round: it resets flags, scores and head-shot counters, spawns player 1
    /// and then player 2, and starts the two-player panel last, so both players already exist when
    /// the panel starts.
    /// </summary>
    public void OnStartGameMode2Player()
    {
        isEndGame = false;
        isRevive = false;
        GameController.instance.modePlay = Mode.PvP;
        GameController.instance.score1 = 0;
        GameController.instance.score2 = 0;
        GameController.instance.headShot1 = 0;
        GameController.instance.headShot2 = 0;

        SpawnStickManPlayer(true, false, false);
        SpawnStickManPlayer(false, false, false);

        UIManager.instance.mode2PlayerPanel.GetComponent<Mode2PlayerController>().OnStartMode2Player();
    }

    public void OnPauseGame()
    {
    }

    public void OnResumeGame()
    {
    }

    /// <summary>
    /// Ends a lost campaign round. It counts the play, hides the hints and the barrier, may open
    /// the daily bonus or rate panel, cancels pending coroutines, destroys every character, and
    /// then resets the saved score.
    /// </summary>
    public void OnEndLoseGameCampain()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so the first call stores 1.
        PlayerPrefs.SetInt("PlayModeCampainNTime", PlayerPrefs.GetInt("PlayModeCampainNTime") + 1);

        barrier.gameObject.SetActive(false);
        GameController.instance.countPlay++;

        UIManager.instance.lineHintFire1.gameObject.SetActive(false);
        UIManager.instance.endHintFire1.SetActive(false);
        UIManager.instance.startHintFire1.SetActive(false);
        // When countPlay reaches 1 the daily bonus opens. At 5 the rate panel opens, but only if
        // IsRate is 0 and the panel has not yet been shown.
        if (GameController.instance.countPlay == 1)
        {
            DailyBonusManager.instance.OnStart();
        }
        else if (GameController.instance.countPlay == 5 && PlayerPrefs.GetInt("IsRate") == 0 && !GameController.instance.isShowRatePanel)
        {
            UIManager.instance.OpenRatePanel();
            GameController.instance.isShowRatePanel = true;
        }
        // Cancels coroutines started on this component, including a boss still waiting to appear
        // and any teleport begun through BossTeleport.
        StopAllCoroutines();
        UIManager.instance.animBoss.SetActive(false);
        // Each child must have a StickMan with a bow. Non-boss health bars are passed to Recycle
        // through their parent object. Destroy takes effect at the end of the frame, so the loop
        // over characterTF still visits every child.
        foreach (Transform child in characterTF)
        {
            child.GetComponent<StickMan>().bow.OnEndGame();
            if (child.GetComponent<StickMan>().healthBar != null && !child.GetComponent<StickMan>().isBoss)
                child.GetComponent<StickMan>().healthBar.transform.parent.gameObject.Recycle();
            Destroy(child.gameObject);
        }
        // The score is zeroed and saved under CurScore.
        GameController.instance.score = 0;
        PlayerPrefs.SetInt("CurScore", GameController.instance.score);

    }

    /// <summary>
    /// Ends a won campaign round. It records the win, marks a full-health win, destroys every
    /// character, advances and saves the level, and passes isShowPlay to
    /// UIManager.OnWinGameModeCampain.
    /// </summary>
    public void OnEndWinGameCampain()
    {
        PlayerPrefs.SetInt("PlayModeCampainNTime", PlayerPrefs.GetInt("PlayModeCampainNTime") + 1);
        PlayerPrefs.SetInt("CountPassLevel", PlayerPrefs.GetInt("CountPassLevel") + 1);

        bool isShowPlay = true;
        barrier.gameObject.SetActive(false);
        // Hint lines are cleared through player1's bow before the characters are destroyed below.
        player1.bow.ClearHintFire();
        UIManager.instance.lineHintFire1.gameObject.SetActive(false);
        UIManager.instance.endHintFire1.SetActive(false);
        UIManager.instance.startHintFire1.SetActive(false);
        UIManager.instance.animBoss.SetActive(false);
        GameController.instance.countPlay++;
        StopAllCoroutines();
        // Ending with curHp equal to hp counts toward WinAbsoluteNTime and shows fxWin.
        if (player1.curHp == player1.hp)
        {
            PlayerPrefs.SetInt("WinAbsoluteNTime", PlayerPrefs.GetInt("WinAbsoluteNTime") + 1);
            UIManager.instance.fxWin.SetActive(true);
        }
        else
        {
            UIManager.instance.fxWin.SetActive(false);
        }
        foreach (Transform child in characterTF)
        {
            child.GetComponent<StickMan>().bow.OnEndGame();
            if (child.GetComponent<StickMan>().healthBar != null && !child.GetComponent<StickMan>().isBoss)
                child.GetComponent<StickMan>().healthBar.transform.parent.gameObject.Recycle();
            Destroy(child.gameObject);
        }
        // The level advances only after cleanup. Both the daily bonus on the first play and the
        // band-complete panel, once level passes endLv, turn isShowPlay off; the daily bonus is
        // checked first.
        GameController.instance.level++;
        if (GameController.instance.countPlay == 1)
        {
            isShowPlay = false;
            DailyBonusManager.instance.OnStart();
        }
        else if (GameController.instance.level > GameController.instance.endLv)
        {
            isShowPlay = false;
            UIManager.instance.OnCompleteBlackListPanel(true);
        }
        // The advanced level is saved before the main panel text and the win UI are refreshed.
        PlayerPrefs.SetInt("Level", GameController.instance.level);

        UIManager.instance.SetLevelTxtMainPanel();

        UIManager.instance.OnWinGameModeCampain(isShowPlay);

    }

    /// <summary>
    /// Ends a two-player round. It counts the play, hides the barrier and both players' hints, may
    /// open the daily bonus, cancels coroutines, and destroys every character with its non-boss
    /// health bar recycled.
    /// </summary>
    public void OnEndGamePvP()
    {
        PlayerPrefs.SetInt("PlayMode2PlayerNTime", PlayerPrefs.GetInt("PlayMode2PlayerNTime") + 1);

        barrier.gameObject.SetActive(false);

        UIManager.instance.lineHintFire1.gameObject.SetActive(false);
        UIManager.instance.endHintFire1.SetActive(false);
        UIManager.instance.startHintFire1.SetActive(false);

        UIManager.instance.lineHintFire2.gameObject.SetActive(false);
        UIManager.instance.endHintFire2.SetActive(false);
        UIManager.instance.startHintFire2.SetActive(false);
        GameController.instance.countPlay++;
        if (GameController.instance.countPlay == 1)
        {
            DailyBonusManager.instance.OnStart();
        }
        StopAllCoroutines();

        foreach (Transform child in characterTF)
        {
            if (child.GetComponent<StickMan>().healthBar != null && !child.GetComponent<StickMan>().isBoss)
                child.GetComponent<StickMan>().healthBar.transform.parent.gameObject.Recycle();

            Destroy(child.gameObject);
        }
    }

    public void OnRestartGame()
    {

    }

    /// <summary>
    /// Runs the boss's Teleport coroutine on this component, so StopAllCoroutines in the end
    /// methods stops it too.
    /// </summary>
    public void BossTeleport(BossController boss)
    {
        StartCoroutine(boss.Teleport());
    }

}
