/*
 * A pooled 2D projectile that moves under its own velocity and sticks into, damages or knocks back
 * whatever it hits. OnPreStart resets it while it rests on the bow, and OnAddItem shows the fire
 * or ice effect. OnStart arms it with damage values and turns on physics. FixedUpdate then moves
 * it by horizontalSpeed and verticalSpeed, bending the vertical speed down by gravity, and
 * LateUpdate points it along that velocity. OnTrigger sorts collisions by tag and clears isFly,
 * sets countCollider and starts the reset timer, so FixedUpdate later recycles the stuck arrow.
 * Knockback is applied at the end of the frame through coroutines, and bomb arrows also call
 * AffectBombArrow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Arrow : MonoBehaviour {
	/// <summary>
	/// Decides whom the arrow can hurt: Player arrows damage Enemy-tagged parts, and also
	/// Player-tagged parts in PvP mode; Enemy arrows damage Player-tagged parts.
	/// </summary>
	public OwnArrow ownArrow;
	/// <summary>
	/// Compared with a shield owner's stickMan.ID; a shield with the same ID does not stop the
	/// arrow.
	/// </summary>
	public int ID;
    [HideInInspector] public Rigidbody2D rigid;
    public TrailRenderer trailRenderer;
    public GameObject effectFireArrow;
    public GameObject effectIce;
    public ParticleSystem effectBloodBody;
    public ParticleSystem effectBloodHead;
    public ParticleSystem effectExplosion;
    /// <summary>
    /// Velocity in units per second, integrated by hand in FixedUpdate rather than by the
    /// rigidbody's own velocity.
    /// </summary>
    [HideInInspector] public float verticalSpeed = 0.0f;
    [HideInInspector] public float horizontalSpeed = 0.0f;
    public bool isFly = false;
    public bool isFree = false;
    [HideInInspector] public bool isIceArrow = false;
    [HideInInspector] public bool isFireArrow = false;
    [HideInInspector] public bool isBombArrow = false;
    /// <summary>
    /// Zero until the first stick; set to 1 so the Enemy and Player body-part branch can run only
    /// once per flight.
    /// </summary>
    [SerializeField] private int countCollider = 0;
    [HideInInspector] public float damage;
    /// <summary>
    /// Counts fixed-time seconds only while isReset is set; once it passes timeReset, the stuck
    /// arrow is recycled.
    /// </summary>
    float curTime = 0.0f;
    [SerializeField] float timeReset;
    private bool isReset = false;

    public float timeFire;
    public float timeFreeze;
    public float damageFreeze;

    /// <summary>
    /// Layers searched by the bomb explosion's overlap circle.
    /// </summary>
    public LayerMask layerPlayerAndArrow;
    /// <summary>
    /// Units per second squared taken off verticalSpeed each physics step.
    /// </summary>
    public float gravity = 1;
    void Awake()
    {
        rigid = GetComponent<Rigidbody2D>();
    }
    /// <summary>
    /// Builds each effect at most once, as a child of the arrow, and reuses it on later spawns;
    /// fire wins if both fire and ice flags are set.
    /// </summary>
    public void OnAddItem()
    {
        if (isFireArrow)
        {
            if (effectFireArrow == null)
            {
                effectFireArrow = Instantiate(Manager.instance.effectFireArrow, transform);
            }
            // The first child is used as the arrow tip here and for body blood effects.
            effectFireArrow.transform.position = transform.GetChild(0).position;
            effectFireArrow.SetActive(true);
            effectFireArrow.GetComponent<ParticleSystem>().Play();
        }
        else if (isIceArrow)
        {
            if (effectIce == null)
            {
                effectIce = Instantiate(Manager.instance.effectIceArrow, transform);
            }
            effectIce.transform.position = transform.GetChild(0).position;
            effectIce.SetActive(true);
        }
    }
    /// <summary>
    /// Resets a reused arrow before it is placed on the bow; physics stays off so it cannot trigger
    /// while waiting, and the element flags are left as they are.
    /// </summary>
    public void OnPreStart(int ID)
    {
		this.ID = ID;
		transform.localScale = Vector3.one;
        trailRenderer.Clear();
        trailRenderer.enabled = false;
        rigid.simulated = false;
        countCollider = 0;
        isFly = false;
        horizontalSpeed = 0;
        verticalSpeed = 0;
        isReset = false;
        curTime = 0;
    }
    /// <summary>
    /// Detaching from the parent makes the arrow move in world space; simulation must be on for
    /// OnTriggerEnter2D to fire.
    /// </summary>
    public void OnStart(float damage, float timeFire, float timeFreeze, float damageFreeze)
    {
        this.damage = damage;
        this.timeFire = timeFire;
        this.timeFreeze = timeFreeze;
        this.damageFreeze = damageFreeze;
        transform.parent = null;
        isFly = true;
        rigid.simulated = true;
        trailRenderer.enabled = true;
    }
    void FixedUpdate()
    {
        // Despawns once the arrow is more than width + 3 units from the camera horizontally, or
        // more than 4 × height vertically; with width 10 the limit is 13 units.
        if (Mathf.Abs(transform.position.x - Camera.main.transform.position.x) > GameController.instance.width + 3 || 
            Mathf.Abs(transform.position.y - Camera.main.transform.position.y) > GameController.instance.height * 4)
        {
            // Clearing isFly first stops the movement block below from moving the arrow in this
            // same step.
            isFly = false;
            gameObject.Recycle();
        }
        if (isFly)
        {
            // The parent is forced to null every flying step, so the arrow never follows whatever
            // it was attached to.
            transform.parent = null;
            Vector2 vel = new Vector2(horizontalSpeed, verticalSpeed);
            // The arrow moves with the old speed and then loses gravity × dt; with gravity 1 and a
            // 0.02 s step, verticalSpeed drops by 0.02 each step.
            rigid.MovePosition(rigid.position + vel * Time.fixedDeltaTime);
            verticalSpeed -= gravity * Time.fixedDeltaTime;
        }
        // Only set once the arrow has stuck, so free-flying arrows are removed only by the
        // distance check.
        if (isReset)
        {
            curTime += Time.fixedDeltaTime;
            if (curTime > timeReset)
            {
                isFly = false;
                gameObject.Recycle();
            }
        }
    }
    void LateUpdate()
    {
        if (isFly)
            ApplyRotation();
    }
    /// <summary>
    /// Both components are scaled by the same deltaTime, so the angle is just atan2(verticalSpeed,
    /// horizontalSpeed); a zero deltaTime skips the update. For negative horizontal speed, 180° is
    /// added, so speeds (-1, 0) give 180 + 180 = 360°, the same rotation as a rightward arrow.
    /// </summary>
    public void ApplyRotation()
    {
        Vector2 velocity = Vector2.right * horizontalSpeed * Time.deltaTime;
        velocity += Vector2.up * verticalSpeed * Time.deltaTime;
        if (velocity != Vector2.zero)
        {
            float zRotation = 0;
            if (horizontalSpeed < 0)
            {
                zRotation = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg + 180;
            }
            else
            {
                zRotation = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
            }
            transform.rotation = Quaternion.AngleAxis(zRotation, Vector3.forward);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        OnTrigger(collision);
    }

    /// <summary>
    /// Public so other objects can forward collisions; nothing happens once isFly is false.
    /// </summary>
    public void OnTrigger(Collider2D collision)
    {
        if (isFly)
        {
            if (countCollider == 0)
            {
                // Player arrows ignore enemies whose stickMan is jumping; otherwise the arrow
                // sticks even if the enemy is already dead.
                if (collision.CompareTag("Enemy"))
                {
                    if (ownArrow == OwnArrow.Player)
                    {
                        if (!collision.transform.GetComponent<BodyPart>().stickMan.isJump)
                        {
                            countCollider = 1;
                            trailRenderer.enabled = false;
                            isReset = true;
                            // Sticking pattern shared by every branch: stop the trail, start the
                            // reset timer, stop physics, draw both child sprites behind the
                            // target, and parent the arrow to the hit collider so it rides along.
                            rigid.simulated = false;
                            isFly = false;
                            transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = -1;
                            transform.GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = -1;
                            transform.parent = collision.transform;
                            if (isFireArrow)
                            {
                                effectFireArrow.SetActive(false);
                            }
                            else if (isIceArrow)
                            {
                                effectIce.SetActive(false);
                            }
                            if (!collision.transform.GetComponent<BodyPart>().stickMan.isDie)
                            {
                                // A head hit puts the blood effect at the collider's center, and a
                                // body hit puts it at the arrow tip; both effect objects are made
                                // on first use.
                                if (collision.name.Equals("Head"))
                                {
                                    if (effectBloodHead == null)
                                    {
                                        effectBloodHead = Instantiate(Manager.instance.effectBloodHead, this.transform).GetComponent<ParticleSystem>();
                                    }
                                    effectBloodHead.transform.position = collision.bounds.center;
                                }
                                else
                                {
                                    if (effectBloodBody == null)
                                    {
                                        effectBloodBody = Instantiate(Manager.instance.effectBloodBody, this.transform).GetComponent<ParticleSystem>();
                                    }
                                    effectBloodBody.transform.position = transform.GetChild(0).position;
                                }
                                collision.transform.GetComponent<BodyPart>().stickMan.GetHit(damage, collision.name, effectBloodBody, effectBloodHead, transform.eulerAngles.z);
                                // isDie is checked again after GetHit, so fire or ice status only
                                // goes onto targets that survived the hit.
                                if (!collision.transform.GetComponent<BodyPart>().stickMan.isDie)
                                {
                                    if (isFireArrow)
                                    {
                                        collision.transform.GetComponent<BodyPart>().stickMan.GetFireArrow(damage);
                                    }
                                    else if (isIceArrow)
                                    {
                                        collision.transform.GetComponent<BodyPart>().stickMan.GetIceArrow(timeFreeze);
                                    }
                                }
                            }
                            // The pushed part gets the arrow's velocity at the moment of impact.
                            StartCoroutine(TransferEnemyImpact(collision.GetComponent<Rigidbody2D>(), new Vector2(horizontalSpeed, verticalSpeed)));
                            if (isBombArrow)
                            {
                                AffectBombArrow();
                            }
                        }
                    }

                }
                else if (collision.CompareTag("Player"))
                {
                    // Any arrow sticks into a non-jumping Player-tagged part, but the condition
                    // below decides damage; since && binds tighter than ||, it means Enemy arrows,
                    // or Player arrows in PvP.
                    if (!collision.transform.GetComponent<BodyPart>().stickMan.isJump)
                    {
                        countCollider = 1;
                        trailRenderer.enabled = false;
                        isReset = true;
                        rigid.simulated = false;
                        isFly = false;
                        transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = -1;
                        transform.GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = -1;
                        transform.parent = collision.transform;
                        if (isFireArrow)
                        {
                            effectFireArrow.SetActive(false);
                        }
                        else if (isIceArrow)
                        {
                            effectIce.SetActive(false);
                        }
                        if (!collision.transform.GetComponent<BodyPart>().stickMan.isDie)
                        {
                            if (ownArrow == OwnArrow.Enemy || ownArrow == OwnArrow.Player && GameController.instance.modePlay == Mode.PvP)
                            {
                                if (collision.name.Equals("Head"))
                                {
                                    if (effectBloodHead == null)
                                    {
                                        effectBloodHead = Instantiate(Manager.instance.effectBloodHead, this.transform).GetComponent<ParticleSystem>(); 
                                    }
                                    effectBloodHead.transform.position = collision.bounds.center;
                                }
                                else
                                {
                                    if (effectBloodBody == null)
                                    {
                                        effectBloodBody = Instantiate(Manager.instance.effectBloodBody, this.transform).GetComponent<ParticleSystem>(); 
                                    }
                                    effectBloodBody.transform.position = transform.GetChild(0).position;
                                }
                                collision.transform.GetComponent<BodyPart>().stickMan.GetHit(damage, collision.name, effectBloodBody, effectBloodHead, transform.eulerAngles.z);
                                if (!collision.transform.GetComponent<BodyPart>().stickMan.isDie)
                                {
                                    if (isFireArrow)
                                    {
                                        collision.transform.GetComponent<BodyPart>().stickMan.GetFireArrow(damage);
                                    }
                                    else if (isIceArrow)
                                    {
                                        collision.transform.GetComponent<BodyPart>().stickMan.GetIceArrow(timeFreeze);
                                    }
                                }

                            }
                        }
                        StartCoroutine(TransferEnemyImpact(collision.GetComponent<Rigidbody2D>(), new Vector2(horizontalSpeed, verticalSpeed)));
                        if (isBombArrow)
                        {
                            AffectBombArrow();
                        }
                    }
                }
            }

            // This chain runs outside the countCollider check. Meeting an arrow of the other side
            // knocks that arrow loose while this one keeps flying, and a bomb arrow explodes on
            // each such contact.
            if (collision.CompareTag("Arrow"))
            {
                if (ownArrow != collision.transform.GetComponent<Arrow>().ownArrow)
                {
                    StartCoroutine(TransferOutfitImpact(collision.GetComponent<Rigidbody2D>(), new Vector2(horizontalSpeed, verticalSpeed)));
                    if (isBombArrow)
                    {
                        AffectBombArrow();
                    }
                }
            }
            else if (collision.CompareTag("Ground"))
            {
                trailRenderer.enabled = false;
                isReset = true;
                countCollider = 1;
                rigid.simulated = false;
                isFly = false;
                // A music value of 1 gates sound effects here and in the shield and bomb branches.
                if (GameController.instance.music == 1)
                {
                    SoundAndAudioManager.instance.SetAudioHuman(GetComponent<AudioSource>(), SoundAndAudioManager.instance.trungGo);
                }

                transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = -1;
                transform.GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = -1;
                transform.parent = collision.transform;
                if (isFireArrow)
                {
                    effectFireArrow.SetActive(false);
                }
                else if (isIceArrow)
                {
                    effectIce.SetActive(false);
                }
                if (isBombArrow)
                {
                    AffectBombArrow();
                }
            }
            else if (collision.CompareTag("Helmet"))
            {
                // Reacts only to the opposing side: a player's helmet hit by an Enemy arrow, or a
                // non-player's helmet hit by a Player arrow.
                if (collision.GetComponent<Helmet>().stickMan.isPlayer && ownArrow == OwnArrow.Enemy || !collision.GetComponent<Helmet>().stickMan.isPlayer && ownArrow == OwnArrow.Player)
                {
                    trailRenderer.enabled = false;
                    isReset = true;
                    countCollider = 1;
                    rigid.simulated = false;
                    isFly = false;
                    if (isFireArrow)
                    {
                        effectFireArrow.SetActive(false);
                    }
                    else if (isIceArrow)
                    {
                        effectIce.SetActive(false);
                    }
                    if (isBombArrow)
                    {
                        AffectBombArrow();
                    }

                    transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = -1;
                    transform.GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = -1;
                    transform.parent = collision.transform;
                    // countBlockArrow absorbs hits one at a time; at exactly 0, the next hit
                    // reparents the helmet to the stickman's transform and knocks it with
                    // constraints removed, and a negative count does neither.
                    if (collision.GetComponent<Helmet>().countBlockArrow > 0){
                        collision.GetComponent<Helmet>().countBlockArrow--;
                    }
                    else if (collision.GetComponent<Helmet>().countBlockArrow == 0){
                        collision.transform.parent = collision.GetComponent<Helmet>().stickMan.transform;
                        StartCoroutine(TransferOutfitImpact(collision.GetComponent<Rigidbody2D>(), new Vector2(horizontalSpeed, verticalSpeed)));
                    }
                }
            }
            else if (collision.CompareTag("Shield"))
            {
                if (ID != collision.transform.GetComponent<Shield>().stickMan.ID){
                    countCollider = 1;
                    rigid.simulated = false;
                    isFly = false;
                    // Tính hướng bắn vào mũi tên theo khiên
                    Vector3 targetDir = transform.position - collision.transform.position;
                    float angle = Mathf.Atan2(targetDir.y, targetDir.x);
                    collision.transform.GetChild(0).GetComponent<ParticleSystem>().startRotation = -angle;
                    collision.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
                    if (GameController.instance.music == 1)
                    {
                        SoundAndAudioManager.instance.SetAudioHuman(GetComponent<AudioSource>(), SoundAndAudioManager.instance.attackShield);
                    }
                    isFly = false;
                    // A shield hit removes the arrow at once instead of leaving it stuck.
                    gameObject.Recycle();
                }
            }
            else if (collision.CompareTag("Gift") && ownArrow == OwnArrow.Player){
                // Only Player arrows open gifts, and the arrow is used up by it.
                collision.gameObject.GetComponent<GiftNoel>().OnGiftExplosion();
                SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
                isFly = false;
                gameObject.Recycle();
            }
            else if (collision.CompareTag("CheckTeleport") && ownArrow == OwnArrow.Player)
            {
                // The teleport trigger leaves the arrow flying.
                Manager.instance.BossTeleport(collision.GetComponent<CheckTeleport>().boss);
            }
        }
    }
    /// <summary>
    /// Waits for the end of the frame, then scales the impulse by what was hit: Torso ×2.5, Helmet
    /// or Arrow tag ×0.25, anything else ×3. Velocity (10, 2) on a Torso gives (25, 5).
    /// </summary>
    public IEnumerator TransferEnemyImpact(Rigidbody2D bodyEnemyPart, Vector2 velocity){
        yield return new WaitForEndOfFrame();

        if (bodyEnemyPart.name.Equals("Torso"))
        {
            bodyEnemyPart.AddForce(velocity * 2.5f, ForceMode2D.Impulse);
        }
        else if (bodyEnemyPart.CompareTag("Helmet"))
        {
            bodyEnemyPart.AddForce(velocity * 0.25f, ForceMode2D.Impulse);
        }
        else if (bodyEnemyPart.CompareTag("Arrow"))
        {
            bodyEnemyPart.AddForce(velocity * 0.25f, ForceMode2D.Impulse);
        }
        else
        {
            bodyEnemyPart.AddForce(velocity * 3f, ForceMode2D.Impulse);
        }
    }

    public IEnumerator TransferOutfitImpact(Rigidbody2D outfit, Vector2 velocity){
        yield return new WaitForEndOfFrame();
        // Removing every constraint lets the loosened item rotate and fall freely.
        outfit.constraints = RigidbodyConstraints2D.None;
        outfit.AddForce(velocity * 0.75f, ForceMode2D.Impulse);
    }

    /// <summary>
    /// OverlapCircle returns at most one collider within radius 4, so only one target is hurt or
    /// pushed. A new explosion effect is instantiated on every call.
    /// </summary>
    public void AffectBombArrow()
    {
        if (GameController.instance.music == 1)
        {
            SoundAndAudioManager.instance.SetAudioHuman(GetComponent<AudioSource>(),SoundAndAudioManager.instance.arrowExplosion);
        }
        Collider2D player = Physics2D.OverlapCircle(transform.position, 4f, layerPlayerAndArrow);
        effectExplosion = Instantiate(Manager.instance.effectExplosionArrow, transform).GetComponent<ParticleSystem>();
        effectExplosion.Play();
        if (player != null)
        {
            if (!player.CompareTag("Shield"))
            {
                // Colliders without a BodyPart take no bomb damage but are still pushed.
                StickMan stickMan = player.GetComponent<BodyPart>() != null ? player.GetComponent<BodyPart>().stickMan : null;
                if (stickMan != null && !stickMan.isDie)
                {
                    stickMan.GetBomb(damage);
                }
                // Knockback grows with distance: the factor is (1 + d) / 5, so d = 4 gives ×1 and
                // d = 0 gives ×0.2.
                StartCoroutine(TransferEnemyImpact(player.GetComponent<Rigidbody2D>(), new Vector2(horizontalSpeed, verticalSpeed) * (1 + Vector3.Distance(player.transform.position, transform.position)) / 5f));
            }
        }
    }



}
