/*
 * Drives a computer-controlled archer that waits, rolls whether to shoot, aims and releases at a
 * level-scaled rate, then pays rewards and decides what appears next when it dies. Update runs the
 * aiming cycle through three flags: isCountFire starts a countdown, isFiring hands each frame to
 * Fire, and isFire blocks the cycle until RespawnArrow clears all three. Death from GetHit or
 * GetBomb ends in DestroyGameObject, which replaces the enemy or, once exp reaches Manager's
 * threshold, spawns the boss.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class PostionEnemy
{
    public Vector2 minXAndY;
    public Vector2 maxXAndY;
}

public class EnemyController : StickMan
{
    public PostionEnemy[] postionEnemys;
    /// <summary>
    /// Copied by DestroyGameObject from an enemy under characterTF and passed as the index to
    /// Manager's respawn and boss spawn calls.
    /// </summary>
    public int idPostion;

    public float damage;

    /// <summary>
    /// Degrees per second at which Fire turns the aim toward its target angle.
    /// </summary>
    [SerializeField] public float accelAngle;
    /// <summary>
    /// Force gained per second by Fire, but only once the aim angle has reached its target.
    /// </summary>
    [SerializeField] public float accelForce;

    private float curTime = 0;
    /// <summary>
    /// True from a release, and from Start, until RespawnArrow clears it; while set, Update does no
    /// aiming.
    /// </summary>
    private bool isFire;
    /// <summary>
    /// isCountFire marks a running countdown; isFiring marks a chosen shot, so later frames go
    /// straight to Fire.
    /// </summary>
    public bool isCountFire = false;
    public bool isFiring = false;
    /// <summary>
    /// rdAngleFire and rdForceFire are the chosen targets; angleFire and forceFire move toward them
    /// frame by frame.
    /// </summary>
    private float timeFire, rdAngleFire, angleFire, rdForceFire, forceFire, waitTime;

    /// <summary>
    /// Runs after death: tutorial bookkeeping, a one-second pause, then a replacement enemy or the
    /// boss, and finally removal via DestroyEnemy 1.5 seconds later.
    /// </summary>
    public override IEnumerator DestroyGameObject()
    {
        effectShield.SetActive(false);
        if (GameController.instance.isPlayTutorial == 1)
        {
            PlayerPrefs.SetInt("EnemyCount", PlayerPrefs.GetInt("EnemyCount") + 1);
            UIManager.instance.SetProgressBarLevel(Manager.instance.expEnough);
        }

        if (UIManager.instance.animTutorial.gameObject.activeSelf)
        {
            UIManager.instance.animTutorial.gameObject.SetActive(false);
            GameController.instance.isSpawnSuperHintFire = 1;
        }

        Vector3 prevPos = new Vector3();

        yield return new WaitForSeconds(1.0f);
        if (!Manager.instance.isSpawnBoss)
        {
            // Walks the Enemy-tagged children in order and stops at the first one still alive, so
            // prevPos ends on a living enemy if any, else on the last Enemy child, and stays all
            // zero when there is none.
            for (int i = 0; i < Manager.instance.characterTF.childCount; i++)
            {
                if (Manager.instance.characterTF.GetChild(i).CompareTag("Enemy"))
                {
                    prevPos = new Vector3(Manager.instance.characterTF.GetChild(i).position.x,
                        Manager.instance.characterTF.GetChild(i).position.y,
                        Manager.instance.characterTF.GetChild(i).GetComponent<EnemyController>().idPostion);

                    if (!Manager.instance.characterTF.GetChild(i).GetComponent<StickMan>().isDie)
                    {
                        break;
                    }
                }
            }
        }
        else
        {
            // With the boss already spawned, no replacement appears; the enemy is only removed.
            StartCoroutine(DestroyEnemy());
            yield break;
        }

        // Exp reaching the threshold spawns the boss; isSpawnBoss is set first so any later deaths
        // take the early exit above instead.
        if (GameController.instance.exp >= Manager.instance.expEnough)
        {
            if (!Manager.instance.isSpawnBoss)
            {
                Manager.instance.isSpawnBoss = true;
                UIManager.instance.OnBossStartAppear();
                Manager.instance.SpawnStickManBoss((int) prevPos.z, new Vector2(prevPos.x, prevPos.y), isMove);
            }
        }
        else
        {
            Manager.instance.RespawnStickManEnemy((int) prevPos.z, new Vector2(prevPos.x, prevPos.y), isMove);
        }


        StartCoroutine(DestroyEnemy());
    }

    public IEnumerator DestroyEnemy()
    {
        yield return new WaitForSeconds(1.5f);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// isFire starts true so nothing aims until RespawnArrow, one second later, clears the flags
    /// without drawing a new arrow.
    /// </summary>
    public new void Start()
    {
        base.Start();
        isFire = true;
        StartCoroutine(RespawnArrow(false, 1f));
    }

    public void OnStart(float damage, float hp)
    {
        this.damage = damage;
        this.hp = hp;
        curHp = hp;
    }

    public new void Update()
    {
        if (GameController.instance.stateGame == StateGame.RunningGame)
        {
            if (isFreeze)
            {
                return;
            }

            base.Update();
            if (!isFire && !isDie)
            {
                if (!isCountFire)
                {
                    // Start of a cycle. waitTime shrinks with level and is clamped to 0.2–0.6 s:
                    // level 1 gives 0.6, level 70 about 0.35, and level 300 computes 0.125, which
                    // becomes 0.2.
                    isCountFire = true;
                    isFiring = false;
                    curTime = 0;
                    waitTime = Mathf.Clamp(0.1f + 0.5f * Mathf.Pow(0.99f, GameController.instance.level - 1), 0.2f,
                        0.6f);

                    // Fire turns from wherever the bow shaft points now, with force starting from
                    // zero.
                    angleFire = bow.BowShaft.transform.localRotation.eulerAngles.z;

                    forceFire = 0;
                }
                else if (!isFiring)
                {
                    curTime += Time.deltaTime;
                    if (curTime >= waitTime && !isDie)
                    {
                        if (GameController.instance.isPlayTutorial == 1)
                        {
                            int rdFire = Random.Range(0, 100);
                            // Percent chance to shoot: 10 plus half the level, capped at 85 from
                            // level 150 (level 60 gives 40), but a flat 25 below level 20.
                            int ratioCaculateFire = Mathf.Clamp(10 + GameController.instance.level / 2, 10, 85);

                            if (GameController.instance.level < 20)
                            {
                                ratioCaculateFire = 25;
                            }

                            if (rdFire < ratioCaculateFire)
                            {
                                //Hint with Shield
                                if (Manager.instance.player1 != null)
                                {
                                    if (!Manager.instance.player1.isDie)
                                    {
                                        // The shield roll scales with waitTime: at level 100,
                                        // waitTime is about 0.285 and the ratio 6, so rd below
                                        // 1.71 means 0 or 1, a 2% chance.
                                        if (GameController.instance.level > 50)
                                        {
                                            float ratioHintWithShield;
                                            ratioHintWithShield =
                                                Mathf.Clamp(5f + 0.01f * GameController.instance.level, 5f, 30f);

                                            int rdHintWithShield = Random.Range(0, 100);
                                            if (rdHintWithShield < ratioHintWithShield * waitTime)
                                            {
                                                GetShieldItem(1.5f, true);
                                            }
                                        }
                                        else if (GameController.instance.level > 30)
                                        {
                                            // Levels 31 to 50 use a flat ratio of 5, still scaled
                                            // by waitTime.
                                            float ratioHintWithShield;
                                            ratioHintWithShield = 5f;
                                            int rdHintWithShield = Random.Range(0, 100);
                                            if (rdHintWithShield < ratioHintWithShield * waitTime)
                                            {
                                                GetShieldItem(1.5f, true);
                                            }
                                        }
                                    }
                                }

                                //Hint accurated
                                float rdHint = Random.Range(0f, 1f);
                                // Chance that the bow is asked with false rather than true, halved
                                // after a revive. Below level 20 it grows from 0.02 (level 10
                                // gives about 0.043); from level 20 it starts near 0.137 and
                                // reaches the 0.3 cap at level 130.
                                float ratioCaculateHint = 0;
                                if (GameController.instance.level < 20)
                                {
                                    ratioCaculateHint = Mathf.Clamp(
                                        0.02f * Mathf.Pow(1.08f, GameController.instance.level), 0.02f, 0.3f);
                                }
                                else
                                {
                                    ratioCaculateHint = Mathf.Clamp(
                                        0.02f + 0.1f * Mathf.Pow(1.008f, GameController.instance.level), 0.12f, 0.3f);
                                }

                                if (Manager.instance.isRevive)
                                {
                                    ratioCaculateHint = ratioCaculateHint / 2;
                                }


                                if (rdHint < ratioCaculateHint)
                                {
                                    bow.CaculateAngleAndForceToTarget(false);
                                }
                                else
                                {
                                    bow.CaculateAngleAndForceToTarget(true);
                                }

                                rdAngleFire = bow.angleAutoFire * Mathf.Rad2Deg;
                                rdForceFire = bow.forceAutoFire;

                                // Shooting animation, then the first Fire step; isFiring then
                                // routes later frames to Fire directly.
                                stickManAnimation.stateStickMan = StateStickMan.Shooting;
                                stickManAnimation.OnShooting();

                                Fire();
                                isFiring = true;
                            }
                            else
                            {
                                // A failed roll restarts the countdown, so the enemy waits again
                                // before the next roll.
                                isCountFire = false;
                                isFiring = false;
                            }
                        }
                        else
                        {
                            isCountFire = false;
                            isFiring = false;
                        }
                    }
                }
                else
                {
                    Fire();
                }
            }
        }
    }

    /// <summary>
    /// One frame of drawing: the angle steps toward rdAngleFire and snaps on overshoot, and only
    /// then does force rise, capped at rdForceFire. Mathf.Sign gives 1 for zero, so an angle
    /// already on target overshoots and snaps at once.
    /// </summary>
    public void Fire()
    {
        bow.drawingBow = true;
        float dirAngle = Mathf.Sign(rdAngleFire - angleFire);
        angleFire += Time.smoothDeltaTime * accelAngle * dirAngle;
        if (dirAngle > 0 && angleFire > rdAngleFire || dirAngle < 0 && angleFire < rdAngleFire)
        {
            angleFire = rdAngleFire;
            forceFire += Time.smoothDeltaTime * accelForce;
            if (forceFire > rdForceFire)
            {
                forceFire = rdForceFire;
            }
        }

        // Aim direction is (1, tan angle), always toward positive x: 45 degrees gives (1, 1, 0).
        bow.EnemyContinueBowDraw(new Vector3(1, Mathf.Tan(angleFire / Mathf.Rad2Deg), 0), true, forceFire);

        if (forceFire == rdForceFire && angleFire == rdAngleFire)
        {
            // Release: the arrow leaves with the direction scaled by force, and a new arrow is
            // drawn a second later.
            isFire = true;
            bow.FireArrow(
                new Vector3(1, Mathf.Tan(angleFire / Mathf.Rad2Deg), 0) * forceFire, true);

            bow.drawingBow = false;
            StartCoroutine(RespawnArrow(true, 1));
        }
    }

    /// <summary>
    /// After the delay, a living enemy optionally readies a new arrow and goes idle, then all three
    /// flags clear so Update starts a new countdown; a dead one keeps isFire set and never aims
    /// again.
    /// </summary>
    public IEnumerator RespawnArrow(bool isSpawnArrow, float timeRespawn)
    {
        yield return new WaitForSeconds(timeRespawn);
        if (!isDie)
        {
            if (isSpawnArrow)
            {
                bow.BeginBowDraw(false);
                stickManAnimation.stateStickMan = StateStickMan.Idle;
                stickManAnimation.OnIdle();
            }

            isFire = false;

            isCountFire = false;
            isFiring = false;
        }
    }

    public override void GetHit(float damage, string bodyPart, ParticleSystem effectBody, ParticleSystem effectHead,
        float angle)
    {
        base.GetHit(damage, bodyPart, effectBody, effectHead, angle);
        CaculateBonus(bodyPart);
    }

    /// <summary>
    /// When hp is at or below zero: stops the health bar animation, recycles the bar, pays rewards
    /// and starts DestroyGameObject.
    /// </summary>
    public override void CaculateBonus(string bodyPart)
    {
        if (curHp <= 0)
        {
            if (animHeathBar != null)
            {
                StopCoroutine(animHeathBar);
            }

            healthBar.transform.parent.gameObject.Recycle();

            //Coin
            int coins = 1;
            int score = GameController.instance.level;
            int exp = 1;

            //Exp
            if (bodyPart.Equals("Head"))
            {
                // Headshots double score and coins and give 2 exp: at level 12, score 24 and coins
                // 2.
                score *= 2;
                coins *= 2;
                GameController.instance.exp += exp * 2;
                PlayerPrefs.SetInt("HeadshotCount", PlayerPrefs.GetInt("HeadshotCount") + 1);
            }
            else
            {
                GameController.instance.exp += exp;
            }

            //Multiply from vip's cost
            if (GameController.instance.isVipAccess == 1)
            {
                // Integer half bonus: 1 coin stays 1, while 2 coins become 3.
                coins += coins / 2;
            }

            SpawnCoinEffect(coins);

            UIManager.instance.RunEffectScoreModeCampain(score);
            UIManager.instance.SetShieldTxtModeCampain();
            UIManager.instance.SetHealTxtModeCampain();

            StartCoroutine(DestroyGameObject());
        }
    }

    /// <summary>
    /// Bomb kills pay like a body shot with no headshot bonus, and skip the shield and heal text
    /// refresh.
    /// </summary>
    public override void GetBomb(float damage)
    {
        base.GetBomb(damage);
        if (curHp <= 0)
        {
            if (animHeathBar != null)
            {
                StopCoroutine(animHeathBar);
            }

            healthBar.transform.parent.gameObject.Recycle();

            //Coin
            int coins = 1;
            int score = GameController.instance.level;
            int exp = 1;

            //Multiply from vip's cost
            if (GameController.instance.isVipAccess == 1)
            {
                coins += coins / 2;
            }

            SpawnCoinEffect(coins);
            GameController.instance.exp += exp;

            UIManager.instance.RunEffectScoreModeCampain(score);
            StartCoroutine(DestroyGameObject());
        }
    }
}
