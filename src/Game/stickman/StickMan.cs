/*
 * Base component for a stick figure: it tracks health, reacts to arrow hits, bombs, fire and ice,
 * spends heal and shield items, and drives its health bar, floating damage text and coin effects.
 * GetHit, GetBomb and ActiveFire all lower curHp, and on a lethal result they set isDie, release
 * the bow and call Active to turn the body into a physics ragdoll. Subclasses supply
 * DestroyGameObject and may override GetHit and CaculateBonus. Awake fills curHp and r0 and must
 * run first. Most methods expect the GameController, Manager, UIManager and SoundAndAudioManager
 * singletons to exist.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public abstract class StickMan : MonoBehaviour {
    public int ID;
    public bool isPlayer;
    public bool isBoss;
    public bool isClick;
    public DirectionFire dirFire;
    public Rigidbody2D[] bodyPart;
    public AudioSource audioSource;
    public StickManAnimation stickManAnimation;

    public GameObject headParent;
    public GameObject armToBowParent;
    public GameObject armToLineBowUpperParent;
    public GameObject armToLineBowLowerParent;
    public GameObject armToBowUpperParent;
    public GameObject armToBowLowerParent;
    public GameObject bowParent;
    public Vector2 minXAndMinY;
    public Vector2 maxXAndMaxY;
    [HideInInspector]
    public float r0;

    public bool isMove;
    public float speed;

    public bool isDie;
    public bool isShield;
    public float hp;
    public float curHp;
    public bool isFreeze;
    public bool isJump;
    public BowScript bow;
    public GameObject helmet;

    /// <summary>
    /// Vertical direction for Move. It starts up and flips at the y bounds.
    /// </summary>
    private Vector3 dirMove;

    public bool canFire;
    public GameObject ice;
    public GameObject effectFreeze;
    public ParticleSystem effectSmallFire;
    public ParticleSystem effectDeadFire;
    public ParticleSystem effectHeal;
    public GameObject effectShield;
    public Image healthBar;
    public GameObject prefabHealthBar;
    public GameObject headShottxt;
    public GameObject prefabHeadShotTxt;
    public GameObject prefabDamageGotTxt;
    public GameObject prefabCoinEffect;
    public Transform effectSmallFireParent;
    public Transform effectDeadFireParent;

    /// <summary>
    /// Running shield timeout coroutine, kept so that a new shield can cancel the old timer.
    /// </summary>
    Coroutine effectItem;
    public Coroutine animHeathBar;
    void Awake() 
    {
        curHp = hp;
        // Measured from world positions at Awake, so it reflects the pose the object has when it
        // is created.
        r0 = Vector3.Distance(armToLineBowUpperParent.transform.position, armToLineBowLowerParent.transform.position);
        stickManAnimation = GetComponent<StickManAnimation>();
    }

    public void Start() 
    {
        dirMove = Vector3.up;
        canFire = true;
    }

    public void Update() 
    {
        // Patrols only while alive and not jumping. The bow string is redrawn each frame because
        // the body has moved.
        if (isMove && !isDie && !isJump)
        {
            Move(Time.deltaTime * speed);
            bow.RenderBowString();
        }
    }

    /// <summary>
    /// Turns the figure into a ragdoll: it clears freeze, removes the constraints on every body
    /// part, resets the torso and legs through OnShooting, and enables physics on the four arm
    /// segments.
    /// </summary>
    public void Active() 
    {
        if (isFreeze) 
        {
            isFreeze = false;
            effectFreeze.SetActive(false);
        }
        for (int i = 0; i < bodyPart.Length; i++) 
        {
            bodyPart[i].constraints = RigidbodyConstraints2D.None;
        }
        GetComponent<StickManAnimation>().OnShooting();
        // Halving all four components scales the quaternion without changing the direction of its
        // rotation axis.
        armToLineBowUpperParent.transform.localRotation = new Quaternion(armToLineBowLowerParent.transform.localRotation.x / 2, armToLineBowLowerParent.transform.localRotation.y / 2, armToLineBowLowerParent.transform.localRotation.z / 2, armToLineBowLowerParent.transform.localRotation.w / 2);
        armToLineBowLowerParent.GetComponentInChildren<Rigidbody2D>().simulated = true;
        armToLineBowUpperParent.GetComponentInChildren<Rigidbody2D>().simulated = true;
        armToBowLowerParent.GetComponentInChildren<Rigidbody2D>().simulated = true;
        armToBowUpperParent.GetComponentInChildren<Rigidbody2D>().simulated = true;
    }

    /// <summary>
    /// Moves child 0, not the root, up and down between minXAndMinY.y and maxXAndMaxY.y. The
    /// direction flips only once a bound has been reached, so one step can overshoot. For example,
    /// speed 2 at deltaTime 0.02 moves 0.04 units per frame.
    /// </summary>
    public void Move(float speed) 
    {
        if (transform.GetChild(0).position.y <= minXAndMinY.y) 
        {
            dirMove = Vector3.up;
        }
        else if (transform.GetChild(0).position.y >= maxXAndMaxY.y) 
        {
            dirMove = Vector3.down;
        }
        transform.GetChild(0).Translate(dirMove * speed);
    }

	/// <summary>
	/// Head hits deal double damage, play the head effect, count a head shot in PvP and show the
	/// headshot text. Other hits deal the base damage. Only non-player targets show the damage
	/// number. For example, a head hit of 1.5 removes 3 hp and shows "-30".
	/// </summary>
	public virtual void GetHit(float damage, string bodyPart, ParticleSystem effectBody, ParticleSystem effectHead, float angle)
	{
		if (bodyPart.Equals("Head"))
		{
			effectHead.gameObject.SetActive(true);
			effectHead.Play();
			if (GameController.instance.modePlay == Mode.PvP)
			{
				// The counter that is credited depends on which side of x = 0 the victim stands
				// and on the control value. At exactly x = 0 neither counter changes.
				if ((transform.position.x < 0 && GameController.instance.control == 0) || (transform.position.x > 0 && GameController.instance.control == 1))
				{
					GameController.instance.headShot2++;
				}
				else if ((transform.position.x < 0 && GameController.instance.control == 1) || (transform.position.x > 0 && GameController.instance.control == 0))
				{
					GameController.instance.headShot1++;
				}
			}
			SpawnHeadShot();
			float curHpTemp = curHp;
			curHp -= damage * 2;
			if (!isPlayer)
			{
				ShakeCamera.instance.Shake(0.2f, 0.1f, angle);
				SpawnDamageGotTxt(Color.yellow, curHpTemp - curHp);
			}
			// Once Manager reports the end of the game, a player who would die is kept at 1 hp.
			if (Manager.instance.isEndGame && isPlayer && curHp <= 0)
			{
				curHp = 1;
			}
		}
		else
		{
			effectBody.gameObject.SetActive(true);
			effectBody.Play();
			float curHpTemp = curHp;
			curHp -= damage;
			if (!isPlayer)
			{
				SpawnDamageGotTxt(Color.white, curHpTemp - curHp);
			}
			if (Manager.instance.isEndGame && isPlayer && curHp <= 0)
			{
				curHp = 1;
			}
		}
		// The animated update only ever lowers the fill. See SetAnimHealthBar.
		SetHealthBar(true);
		if (curHp <= 0)
		{
			isDie = true;
			ReleaseBow();
			Active();
			if (bodyPart.Equals("Head"))
			{
				SoundAndAudioManager.instance.SetAudioHuman(audioSource, SoundAndAudioManager.instance.headshot);
			}
			else
			{
				SoundAndAudioManager.instance.SetAudioHuman(audioSource, SoundAndAudioManager.instance.dead);
			}
		}
		else
		{
			SoundAndAudioManager.instance.SetAudioHuman(audioSource, SoundAndAudioManager.instance.trungnguoi);
		}
	}

    public virtual void CaculateBonus(string bodyPart) 
    {
    }

	/// <summary>
	/// Bomb damage has no head multiplier and no end-game floor, and only bosses show the number.
	/// The isDie check keeps a second lethal bomb from repeating the death steps.
	/// </summary>
	public virtual void GetBomb(float damage)
	{
		curHp -= damage;
		if (isBoss)
		{
			SpawnDamageGotTxt(Color.white, damage);
		}
		SetHealthBar(true);
		if (curHp <= 0 && !isDie)
		{
			isDie = true;
			ReleaseBow();
			Active();
		}
	}

	/// <summary>
	/// Resets curHp to full, places a bar from the prefab on the UI canvas 3 units below child 0,
	/// and links the bar's HeathBar back to this figure. The bar's first child supplies the fill
	/// Image.
	/// </summary>
	public void SpawnHealthBar()
	{
		curHp = hp;
		GameObject healtBar = prefabHealthBar.Spawn(UIManager.instance.canvas);
		healtBar.transform.localScale = new Vector3(0.5f, 0.6f, 1f);
		SetPostionHealthBar(healtBar);
		healthBar = healtBar.transform.GetChild(0).GetComponent<Image>();
		healtBar.GetComponent<HeathBar>().stickMan = transform.GetComponent<StickMan>();
		SetHealthBar(false);
	}

    public void SetPostionHealthBar(GameObject obj) 
    {
        obj.transform.position = new Vector3(transform.GetChild(0).position.x, transform.GetChild(0).position.y - 3,0);
    }

    /// <summary>
    /// Does nothing until SpawnHealthBar has assigned healthBar. Without animation the fill jumps
    /// straight to curHp/hp, so 3 of 10 hp gives 0.3.
    /// </summary>
    public void SetHealthBar(bool isRunAnim)
    {
        if(healthBar != null)
		{
			if (!isRunAnim)
			{
				healthBar.fillAmount = (float)curHp / hp;
			}
			else
			{
				animHeathBar = StartCoroutine(SetAnimHealthBar());
			}
		}
    }

	/// <summary>
	/// Lowers the fill by 0.1 every 0.02 s and snaps to the target on the last step. A drop from
	/// 1.0 to 0.25 takes eight steps: 0.9 through 0.3, then 0.25. If the fill is already at or
	/// below the target, the loop never runs.
	/// </summary>
	public IEnumerator SetAnimHealthBar()
	{
		while (healthBar.fillAmount > (float)curHp / hp)
		{
			if (healthBar == null)
			{
				break;
			}

			if (healthBar.fillAmount - 0.1f < (float)curHp / hp)
			{
				healthBar.fillAmount = (float)curHp / hp;
			}
			else
			{	
				healthBar.fillAmount -= 0.1f; 
			}
			yield return new WaitForSeconds(0.02f);
		}
	}

	/// <summary>
	/// The text's own AudioSource is enabled only when GameController.music is 1. The text is
	/// placed 3.5 units toward the dirFire side and 3 units above child 0, and it is kept in
	/// headShottxt.
	/// </summary>
	public void SpawnHeadShot()
	{
		GameObject obj = prefabHeadShotTxt.Spawn(UIManager.instance.canvas);
		if (GameController.instance.music == 1)
		{
			obj.GetComponent<AudioSource>().enabled = true;
		}
		else
		{
			obj.GetComponent<AudioSource>().enabled = false;
		}
		obj.transform.localScale = new Vector3(0.05f, 0.05f, 1f);
		if (dirFire == DirectionFire.Left)
		{
			obj.transform.position = new Vector3(transform.GetChild(0).position.x - 3.5f, transform.GetChild(0).position.y + 3, 0);
		}
		else
		{
			obj.transform.position = new Vector3(transform.GetChild(0).position.x + 3.5f, transform.GetChild(0).position.y + 3, 0);
		}
		obj.GetComponent<TweenUI>().OnStart(1);
		headShottxt = obj;
	}

	/// <summary>
	/// Shows the damage times ten, rounded, so 0.37 reads "-4". The text appears at a random offset
	/// within ±1 x and ±0.3 y of child 0, whichever way dirFire points, and is then launched with
	/// an upward speed of 15 to 19.
	/// </summary>
	public void SpawnDamageGotTxt(Color color, float dame)
	{
		GameObject obj = prefabDamageGotTxt.Spawn(UIManager.instance.canvas);
		obj.transform.localScale = new Vector3(0.05f, 0.05f, 1);
		float x = UnityEngine.Random.Range(-1f, 1f);
		float y = UnityEngine.Random.Range(-0.3f, 0.3f);
		if (dirFire == DirectionFire.Left)
		{
			obj.transform.position = new Vector3(transform.GetChild(0).position.x + x, transform.GetChild(0).position.y + y, 0);
		}
		else
		{
			obj.transform.position = new Vector3(transform.GetChild(0).position.x + x, transform.GetChild(0).position.y + y, 0);
		}
		obj.GetComponent<Text>().color = color;
		obj.GetComponent<Text>().text = "-" + Mathf.RoundToInt(dame * 10).ToString();
		obj.GetComponent<TweenUI>().OnStart(3);
		int randomXF = 0;
		int randomYF = 0;
		// The sideways speed is 4 to 7 when dirFire is Left and negative otherwise.
		if (dirFire == DirectionFire.Left)
		{
			randomXF = UnityEngine.Random.Range(4, 8);
		}
		else
		{
			randomXF = UnityEngine.Random.Range(-4, -8);
		}
		randomYF = UnityEngine.Random.Range(15, 20);
		obj.GetComponent<Rigidbody2D>().velocity = new Vector2(randomXF, randomYF);
	}

	/// <summary>
	/// Spawns one coin for each unit of coinAdd under Manager.poolTF, so zero or less spawns
	/// nothing. Each coin is pushed up with a force of 50 to 69, and sideways with a negative force
	/// when dirFire is Left and a positive one otherwise.
	/// </summary>
	public void SpawnCoinEffect(int coinAdd)
	{
		for (int i = 0; i < coinAdd; i++)
		{
			GameObject obj = prefabCoinEffect.Spawn(Manager.instance.poolTF);
			obj.transform.position = transform.GetChild(0).position;
			int randomXF = 0;
			int randomYF = 0;
			if (dirFire == DirectionFire.Left)
			{
				randomXF = UnityEngine.Random.Range(-30, -60);
			}
			else
			{
				randomXF = UnityEngine.Random.Range(30, 60);
			}
			randomYF = UnityEngine.Random.Range(50, 70);
			obj.GetComponent<Rigidbody2D>().AddForce(new Vector2(randomXF, randomYF));
			obj.GetComponent<CoinEffect>().OnStartInGame(1);
		}
	}

	/// <summary>
	/// The coroutine runs on this component, so it stops if this object is deactivated.
	/// </summary>
	public void ReleaseBow()
	{
		StartCoroutine(bow.ReleaseBow());
	}

	public void ModifyFollowControl()
	{
	}

	public void Die()
	{
		StartCoroutine(DestroyGameObject());
	}

	public abstract IEnumerator DestroyGameObject();

    /// <summary>
    /// Creates the small fire effect under effectSmallFireParent on first use and reuses it
    /// afterwards, then starts the burn over time.
    /// </summary>
    public void GetFireArrow(float timeDie) 
    {
        if (effectSmallFire == null)
        {
            effectSmallFire = Instantiate(Manager.instance.effectSmallFire, effectSmallFireParent).GetComponent<ParticleSystem>();
        }
        effectSmallFire.gameObject.SetActive(true);
        effectSmallFire.Play();
        SoundAndAudioManager.instance.SetAudioHuman(GetComponent<AudioSource>(), SoundAndAudioManager.instance.fireGrowSmall);
        StartCoroutine(ActiveFire(timeDie));
    }

    /// <summary>
    /// Burns for up to 100 ticks of 0.02 s, about 2 s in total. Players and ordinary enemies lose
    /// 0.011 hp per tick, 1.1 hp overall. Non-player bosses lose timeDie/100 per tick, so timeDie 5
    /// removes 0.05 hp per tick. The loop stops early at 0 hp.
    /// </summary>
    public IEnumerator ActiveFire(float timeDie) 
    {
        for (int i = 0; i < 100; i++) 
        {
            yield return new WaitForSeconds(0.02f);
			if (!isPlayer && !isBoss)
			{
				curHp -= 0.011f;
			}
			else if (isPlayer)
            {
                curHp -= 0.011f;
            }
			else
			{
				curHp -= timeDie/100f;
			}
            if (curHp <= 0) 
            {
                break;
            }
            SetHealthBar(false);
        }
        effectSmallFire.Stop();
        // A lethal burn switches to the large fire effect, which is created once under
        // effectDeadFireParent.
        if (curHp <= 0)
        {
            if (effectDeadFire == null)
            {
                effectDeadFire = Instantiate(Manager.instance.effectBigFire, effectDeadFireParent).GetComponent<ParticleSystem>();
            }
            effectDeadFire.gameObject.SetActive(true);
            effectDeadFire.Play();
            SoundAndAudioManager.instance.SetAudioHuman(GetComponent<AudioSource>(), SoundAndAudioManager.instance.fireGrowSmall);
        }
        // Same end-game floor as GetHit, applied after the death effect has started.
        if (Manager.instance.isEndGame && isPlayer && curHp <= 0)
        {
            curHp = 1;
        }
        // The isDie check stops a figure already killed elsewhere from dying twice. bodyPart[1]
        // gets an impulse whose x sign follows GameController.control, and only non-bosses recycle
        // their health bar's parent object.
        if (!isDie && curHp <= 0)
        {
            isDie = true;
            ReleaseBow();
            Active();
            CaculateBonus("Torso");
            if (GameController.instance.control == 0)
            {
				bodyPart[1].AddForce(new Vector2(45, 10), ForceMode2D.Impulse);
			}
            else
            {
				bodyPart[1].AddForce(new Vector2(-45, 10), ForceMode2D.Impulse);
			}
            if (!isBoss)
            {
                healthBar.transform.parent.gameObject.Recycle();
            }
        }
    }

    /// <summary>
    /// StickManAnimation reads isFreeze and stops its idle loop while it is set. Each ice hit
    /// starts its own DefrostIce timer, so the earliest timer ends the freeze. Active also ends it
    /// at once.
    /// </summary>
    public void GetIceArrow(float timeFreeze) 
    {
        isFreeze = true;
        SoundAndAudioManager.instance.SetAudioHuman(GetComponent<AudioSource>(), SoundAndAudioManager.instance.ice);
        effectFreeze.SetActive(true);
        StartCoroutine(DefrostIce(timeFreeze));
    }

    public IEnumerator DefrostIce(float timeFreeze) 
    {
        yield return new WaitForSeconds(timeFreeze);
        isFreeze = false;
        effectFreeze.SetActive(false);
    }

    /// <summary>
    /// Dead figures get nothing. Outside a revive the heal must be paid for: first with a stored
    /// heal (saved under "Heal"), otherwise with 100 gold through UIManager's coin effect,
    /// otherwise the method returns without healing. Players refill to hp. Others gain 5 capped at
    /// hp, so 8 of 10 becomes 10.
    /// </summary>
    public void GetHealItem(bool isRevive) 
    {
        if (!isDie)
        {
			if (!isRevive)
			{
				if (GameController.instance.heal > 0)
				{
					GameController.instance.heal--;
					UIManager.instance.SetHealTxtModeCampain();
					UIManager.instance.SetShieldTxtModeCampain();
					PlayerPrefs.SetInt("Heal", GameController.instance.heal);
					if (isPlayer)
					{
						PlayerPrefs.SetInt("UseNHeal", PlayerPrefs.GetInt("UseNHeal") + 1);
					}
				}
				else if (GameController.instance.gold >= 100) 
				{
                    StartCoroutine(UIManager.instance.EffectCoinMoneyPanel(-100,false));
					UIManager.instance.SetHealTxtModeCampain();
					UIManager.instance.SetShieldTxtModeCampain();
					if (isPlayer)
					{
						PlayerPrefs.SetInt("UseNHeal", PlayerPrefs.GetInt("UseNHeal") + 1);
					}
				}
				else
				{
					return;
				}
			}
			if (isPlayer)
			{
				curHp = hp;
			}
			else
			{
				curHp = Mathf.Clamp(curHp + 5, curHp, hp);
			}
			
            SoundAndAudioManager.instance.SetAudioHuman(audioSource, SoundAndAudioManager.instance.heal);
            SetHealthBar(false);
            effectHeal.gameObject.SetActive(true);
            effectHeal.Play();
        }
    }

    /// <summary>
    /// Pays the same way as GetHealItem but uses the shield count and the "Shield" key.
    /// </summary>
    public void GetShieldItem(float timeWait,bool isRevive) 
    {
        if (!isDie)
        {
			if (!isRevive)
			{
				if (GameController.instance.shield > 0)
				{
					GameController.instance.shield--;
					UIManager.instance.SetShieldTxtModeCampain();
					UIManager.instance.SetHealTxtModeCampain();
					PlayerPrefs.SetInt("Shield", GameController.instance.shield);
					if (isPlayer)
					{
						PlayerPrefs.SetInt("UseNShield", PlayerPrefs.GetInt("UseNShield") + 1);
					}
				}
				else if (GameController.instance.gold >= 100) 
				{
                    StartCoroutine(UIManager.instance.EffectCoinMoneyPanel(-100,false));
					UIManager.instance.SetShieldTxtModeCampain();
					UIManager.instance.SetHealTxtModeCampain();
					if (isPlayer)
					{
						PlayerPrefs.SetInt("UseNShield", PlayerPrefs.GetInt("UseNShield") + 1);
					}
				}
				else 
				{
					return;
				}
			}
            isShield = true;
            effectShield.SetActive(true);
            SoundAndAudioManager.instance.SetAudioHuman(audioSource, SoundAndAudioManager.instance.useShield);
            // Stopping the previous timer first means the shield lasts timeWait seconds from the
            // latest use.
            if (effectItem != null)
            {
                StopCoroutine(effectItem);
            }
            effectItem = StartCoroutine(DeactiveShield(timeWait));
        }
    }

    public IEnumerator DeactiveShield(float timeWait) 
    {
        yield return new WaitForSeconds(timeWait);
        isShield = false;
        effectShield.SetActive(false);
    }
}
