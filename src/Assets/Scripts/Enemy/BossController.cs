/*
 * Runs a boss archer's attack cycle: Update waits a level-scaled delay, then either rerolls or
 * aims and hands off to Fire, which swings the bow angle and then builds force over several frames
 * before shooting. The flags isFire, isCountFire and isFiring carry the cycle between frames;
 * RespawnArrow clears them after each shot so Update starts a new round, and may enable
 * checkTeleport. Teleport moves the boss between three height slots. Death from an arrow or a bomb
 * grants coins and score, then DestroyGameObject ends the campaign as a win.
 */
using UnityEngine;
using System.Collections;

public class BossController : StickMan
{
    public PostionEnemy[] postionEnemys;
    public int idPostion = 0;
    public float damage = 0;
    private bool rdFire = false;

    /// <summary>
    /// Degrees per second the bow angle turns toward its target in Fire.
    /// </summary>
    public float accelAngle;
    /// <summary>
    /// Force added per second in Fire once the angle has reached its target.
    /// </summary>
    public float accelForce;

    private float curTime = 0;
    private bool isFire = false;

    private bool isCountFire = false;

    private bool isFiring = false;

    private float timeFire = 0;
    private float rdAngleFire = 0;
    private float angleFire = 0;

    private float rdForceFire = 0;
    private float forceFire = 0;

    private float waitTime = 0;

    public GameObject checkTeleport;

    /// <summary>
    /// Hides the teleport trigger and shield, flags the end of the game, and only after 3 seconds
    /// reports the win and removes the boss.
    /// </summary>
    public override IEnumerator DestroyGameObject()
    {
        checkTeleport.SetActive(false); effectShield.SetActive(false);
        Manager.instance.isEndGame = true;
        yield return new WaitForSeconds(3f);
        Manager.instance.OnEndWinGameCampain();
        Destroy(gameObject);
    }

    /// <summary>
    /// isFire starts true so Update does nothing until RespawnArrow(false, 2f) clears the flags two
    /// seconds in.
    /// </summary>
    public void Start()
    {
        base.Start();
        isFire = true;
        StartCoroutine(RespawnArrow(false, 2f));
    }

    /// <summary>
    /// Sets both hp and curHp so the boss starts at full health; isMove false is what lets
    /// RespawnArrow roll for a teleport.
    /// </summary>
    public void OnStart(float damage, float hp)
    {
        this.damage = damage;
        this.hp = hp;
        isMove = false;
        curHp = hp;
    }

    public void Update()
    {
        if (GameController.instance.stateGame == StateGame.RunningGame)
        {
            // While frozen even the base update is skipped.
            if (isFreeze) return;
            base.Update();
            if(!isFire && !isDie)
            {
                if(!isCountFire)
                {
                    isCountFire = true;
                    isFiring = false;
                    curTime = 0;
                    // Delay before each shot shrinks with level: level 1 gives 0.6 s, level 100
                    // gives 0.1 + 0.5 * 0.99^99 ≈ 0.285 s, and the 0.2 s floor is reached near
                    // level 161.
                    waitTime = Mathf.Clamp(0.1f + 0.5f * Mathf.Pow(0.99f, GameController.instance.level - 1), 0.2f, 0.6f);
                    rdAngleFire = bow.angleAutoFire * Mathf.Rad2Deg;
                    rdForceFire = bow.forceAutoFire;
                    // Aiming starts from the bow's current z rotation with zero force, so Fire
                    // animates from there.
                    angleFire = bow.BowShaft.transform.localRotation.eulerAngles.z;
                    forceFire = 0f;
                }
                else if(isFiring)
                {
                    Fire();
                }
                else
                {
                    curTime += Time.deltaTime;
                    if(curTime >= waitTime && !isDie)
                    {
                        int rdSpeacil = Random.Range(0, 100);
                        // Percent chance that a finished wait becomes a shot: 25 below level 20,
                        // then 10 + level / 2 in integer maths, for example 30 at level 40, capped
                        // at 85.
                        int check = Mathf.Clamp(10 + GameController.instance.level / 2, 10, 85);
                        if (GameController.instance.level < 20)
                            check = 25;
                        if(rdSpeacil < check)
                        {
                            checkTeleport.SetActive(false);
                            if (Manager.instance.player1 != null && !Manager.instance.player1.isDie)
                            {
                                if (GameController.instance.level > 35)
                                {
                                    // At level 50 this is 7; with waitTime ≈ 0.41 the threshold is
                                    // about 2.8, so rdDistance 0 to 2 passes, a 3% chance of a
                                    // shield.
                                    float rdChooseShield = Mathf.Clamp(5 + 0.04f * GameController.instance.level, 5, 20);
                                    int rdDistance = Random.Range(0, 100);
                                    if (rdDistance < rdChooseShield * waitTime)
                                        GetShieldItem(1.5f, true);
                                }
                                else if (GameController.instance.level > 10)
                                {
                                    // Integer division: level 25 gives 50 / 10 = 5, which the
                                    // clamp keeps within 2 to 10.
                                    float rdChooseShield = Mathf.Clamp(2 * GameController.instance.level / 10, 2, 10);
                                    int rdDistance = Random.Range(0, 100);
                                    if (rdDistance < rdChooseShield * waitTime)
                                        GetShieldItem(1.5f, true);
                                }
                            }
                            float rdHitHead = Random.Range(0f, 1f);
                            float percent = 0;
                            if (GameController.instance.level < 20)
                            {
                                // Level 10 gives 0.02 * 1.08^10 ≈ 0.043; below level 20 the value
                                // stays under 0.2.
                                percent = Mathf.Clamp(0.02f * Mathf.Pow(1.08f, GameController.instance.level), 0.02f, 0.3f);
                            }
                            else
                            {
                                // Level 20 gives 0.02 + 0.1 * 1.008^20 ≈ 0.137; the 0.3 cap is hit
                                // near level 129.
                                percent = Mathf.Clamp(0.02f + 0.1f * Mathf.Pow(1.008f, GameController.instance.level), 0.12f, 0.3f);
                            }
                            if (Manager.instance.isRevive)
                            {
                                // After a revive the chance of the false aim is halved.
                                percent /= 2;
                            }

                            // With probability percent the bow aims with false, otherwise with
                            // true.
                            if (rdHitHead < percent)
                            {                      
                                bow.CaculateAngleAndForceToTarget(false);
                            }
                            else
                            {
                                bow.CaculateAngleAndForceToTarget(true);                                
                            }

                            // Targets are read after the aim is computed; Fire moves angleFire
                            // toward rdAngleFire.
                            rdAngleFire = bow.angleAutoFire * Mathf.Rad2Deg;
                            rdForceFire = bow.forceAutoFire;
                            stickManAnimation.stateStickMan = StateStickMan.Shooting;
                            stickManAnimation.OnShooting();
                            Fire();
                            isFiring = true;
                        }
                        else
                        {
                            // No shot this time: the next frame takes the first branch again and
                            // starts a new wait with a fresh waitTime.
                            isCountFire = false;
                            curTime = 0f;
                        }
                    }
                }
            }            
        }
    }

    /// <summary>
    /// Called every frame while isFiring is set. The angle steps toward rdAngleFire; once it
    /// passes, it snaps to the target and only then does force grow, capped at rdForceFire. The
    /// exact equality check works because both values are assigned from their targets when reached.
    /// </summary>
    public void Fire()
    {
        bow.drawingBow = true;
        float sign = Mathf.Sign(rdAngleFire - angleFire);
        angleFire += Time.smoothDeltaTime * accelAngle * sign;
        if (sign > 0 && angleFire > rdAngleFire || sign < 0 && angleFire < rdAngleFire)
        {
            angleFire = rdAngleFire;
            forceFire += Time.smoothDeltaTime * accelForce;
            if (forceFire > rdForceFire)
            {
                forceFire = rdForceFire;
            }
        }
        // The direction (1, tan(angle)) turns degrees back into radians; it is not normalised, so
        // its length grows with the angle.
        bow.EnemyContinueBowDraw(new Vector3(1f, Mathf.Tan(angleFire / Mathf.Rad2Deg), 0f), true, forceFire);
        if (forceFire == rdForceFire && angleFire == rdAngleFire)
        {
            // Setting isFire stops Update from calling Fire again until RespawnArrow clears it a
            // second later.
            isFire = true;
            bow.FireArrow(new Vector3(1f, Mathf.Tan(angleFire / Mathf.Rad2Deg), 0f) * forceFire, true);
            bow.drawingBow = false;
            StartCoroutine(RespawnArrow(true, 1f));
        }
    }

    /// <summary>
    /// After the delay, if still alive, it clears isFire and isCountFire so Update starts the next
    /// shot; isSpawnArrow also readies a new arrow and returns the pose to idle.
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
            if (!isMove)
            {
                if (GameController.instance.level > 50)
                {
                    // Level 60 gives 17; with waitTime ≈ 0.38 the threshold is about 6.4, so
                    // rdDistance 0 to 6 passes, a 7% chance.
                    float rdChooseTele = Mathf.Clamp(5 + 0.2f * GameController.instance.level, 5, 30);
                    int rdDistance = Random.Range(0, 100);
                    if (rdDistance < rdChooseTele * waitTime)
                    {
                        checkTeleport.SetActive(true);
                    }
                }
                else if (GameController.instance.level > 30)
                {
                    // Between levels 31 and 50 the base is a fixed 5, about 2 to 3 percent at
                    // those wait times.
                    float rdChooseTele = 5;
                    int rdDistance = Random.Range(0, 100);
                    if (rdDistance < rdChooseTele * waitTime)
                    {
                        checkTeleport.SetActive(true);
                    }
                }
            }            
        }
    }

    public IEnumerator Teleport()
    {

        // Always moves to a different slot of the three: 0 goes to 1 or 2, 1 to 2 or 0, 2 to 0 or
        // 1.
        switch (idPostion)
        {
            case 0:
                idPostion = Random.Range(1, 3);
                break;
            case 1:
                int rdtele;
                rdtele = Random.Range(0, 2);
                idPostion = rdtele == 0 ? 2 : 0;
                break;
            case 2:
                idPostion = Random.Range(0, 2);
                break;
        }

        float posX;
        if (GameController.instance.control == 0)
        {
            // X range comes from slot 2 of the enemy prefab's positions, mirrored to negative x
            // when control is not 0; only y depends on the chosen slot.
            posX = Random.Range(Manager.instance.enemyPrefab.GetComponent<EnemyController>().postionEnemys[2].minXAndY.x, Manager.instance.enemyPrefab.GetComponent<EnemyController>().postionEnemys[2].maxXAndY.x);
        }
        else
        {
            posX = Random.Range(-Manager.instance.enemyPrefab.GetComponent<EnemyController>().postionEnemys[2].minXAndY.x, -Manager.instance.enemyPrefab.GetComponent<EnemyController>().postionEnemys[2].maxXAndY.x);
        }

        float posY = Manager.instance.enemyPrefab.GetComponent<EnemyController>().postionEnemys[idPostion].minXAndY.y;

        // Plays the teleport effect at the spot the boss is leaving.
        Manager.instance.effectTeleport.transform.position = transform.position;
        Manager.instance.effectTeleport.SetActive(true);
        Manager.instance.effectTeleport.GetComponent<ParticleSystem>().Play();

        gameObject.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        transform.position = new Vector3(posX, posY, transform.position.z);
        checkTeleport.SetActive(false);
        gameObject.SetActive(true);

        isFire = false;
        isCountFire = false;        
    }

    public override void GetHit(float damage, string bodyPart, ParticleSystem effectBody, ParticleSystem effectHead, float angle)
    {
        base.GetHit(damage, bodyPart, effectBody, effectHead, angle);
        CaculateBonus(bodyPart);        
    }

    /// <summary>
    /// On death, coins are 3 or 4 and score is level * 5. A headshot doubles score and triples
    /// coins (3 becomes 9) and counts in the HeadshotCount preference. VIP adds half in integer
    /// maths (9 becomes 13).
    /// </summary>
    public override void CaculateBonus(string bodyPart)
    {
        base.CaculateBonus(bodyPart);
        if (curHp <= 0)
        {
            ReleaseOutfit();

            int coinTemp = UnityEngine.Random.Range(3, 5);
            int scoreTemp = GameController.instance.level * 5;

            if (bodyPart.Equals("Head"))
            {
                scoreTemp *= 2;
                coinTemp += coinTemp * 2;
                PlayerPrefs.SetInt("HeadshotCount", PlayerPrefs.GetInt("HeadshotCount") + 1);
            }

            if (GameController.instance.isVipAccess == 1) coinTemp += coinTemp / 2;

            SpawnCoinEffect(coinTemp);
            UIManager.instance.RunEffectScoreModeCampain(scoreTemp);

            StartCoroutine(DestroyGameObject());
        }
    }

    /// <summary>
    /// Same reward as an arrow kill without the head bonus, and it also refreshes the campaign
    /// shield and heal texts.
    /// </summary>
    public override void GetBomb(float damage)
    {
        base.GetBomb(damage);
        if(curHp <= 0)
        {
            ReleaseOutfit();

            int coinTemp = UnityEngine.Random.Range(3, 5);
            int scoreTemp = GameController.instance.level * 5;

            if (GameController.instance.isVipAccess == 1) coinTemp += coinTemp / 2;

            SpawnCoinEffect(coinTemp);
            UIManager.instance.RunEffectScoreModeCampain(scoreTemp);
            UIManager.instance.SetShieldTxtModeCampain();
            UIManager.instance.SetHealTxtModeCampain();

            StartCoroutine(DestroyGameObject());
        }
    }

    /// <summary>
    /// Uses the shared campaign health bar panel instead of creating one.
    /// </summary>
    public void SpawnHealthBar()
    {
        healthBar = UIManager.instance.healthBarModeCampainPanel;
        SetHealthBar(false);
    }

    /// <summary>
    /// Lets the helmet fall freely by removing its constraints, and pushes it with the velocity of
    /// a rigidbody two levels under armToBowParent's first child.
    /// </summary>
    public void ReleaseOutfit()
    {
        if(helmet != null)
        {
            helmet.transform.parent = transform;
            helmet.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            helmet.GetComponent<Rigidbody2D>().AddForce(armToBowParent.transform.GetChild(0).GetChild(0).GetComponent<Rigidbody2D>().velocity);
        }
    }
}
