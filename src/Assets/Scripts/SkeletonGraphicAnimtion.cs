/*
 * Plays a Spine SkeletonGraphic preview on a loop. It idles, attacks on a timer, then either
 * restarts or, when isMove is set, slides 400 units right with DOTween and begins again from its
 * starting x. Update advances curTime while isRun is set. EndAnim is kept in co so the tween
 * callback and OnUpgradeAnim can cancel the pending step. OnUpgradeAnim pauses the timer through
 * isUpgrading while the "update" animation plays. SetSkinAndWeapon maps outfit and bow ids to skin
 * and attachment names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

public class SkeletonGraphicAnimtion : MonoBehaviour
{
    /// <summary>
    /// Shortens the idle time to 2 seconds and makes the post-attack step a slide instead of a
    /// restart.
    /// </summary>
    public bool isMove;
    public bool isUpgrading;
    public bool isVIP;
    public bool isSetSkinAndSlot;

    SkeletonGraphic skeletonGraphic;

    [SerializeField]
    private float curTime;

    public bool isRun = false;
    private float startLocalPosX;

    /// <summary>
    /// Handle of the most recently started coroutine, cancelled before tweens restart or an upgrade
    /// begins.
    /// </summary>
    private Coroutine co;

    /// <summary>
    /// Entry 0 is the arrow slot and entry 1 the bow slot; Start and SetSkinAndWeapon both need at
    /// least two entries.
    /// </summary>
    [SerializeField]
    protected List<SlotRegionPair> attachments = new List<SlotRegionPair>();

    private void Awake()
    {
        skeletonGraphic = GetComponent<SkeletonGraphic>();
        startLocalPosX = transform.localPosition.x;
    }

    /// <summary>
    /// Every enable resets to idle; stationary previews also restart their timer here.
    /// </summary>
    private void OnEnable()
    {
        skeletonGraphic.AnimationState.SetAnimation(0, "idle01", true);

        if (!isMove)
        {
            OnStart("0", "0", false);
        }
    }

    /// <summary>
    /// A VIP preview gets the VIP skin and VIP arrow and bow attachments once, at start.
    /// </summary>
    private void Start()
    {
        if (isVIP)
        {
            skeletonGraphic.Skeleton.SetSkin("set_VIP");
            skeletonGraphic.Skeleton.SetSlotsToSetupPose();
            GetComponent<SkeletonGraphic>().Skeleton.SetAttachment(attachments[0].slot, "arrow/VIP");
            GetComponent<SkeletonGraphic>().Skeleton.SetAttachment(attachments[1].slot, "bowl/VIP");
            skeletonGraphic.LateUpdate();
        }
    }

    /// <summary>
    /// Restarts the idle-then-attack cycle; skin and weapons change only when the flag is set.
    /// </summary>
    public void OnStart(string idOutfit, string idBow, bool isSetSkinAndSlot)
    {
        curTime = 0;
        isRun = true;
        skeletonGraphic.AnimationState.SetAnimation(0, "idle01", true);

        if (isSetSkinAndSlot)
        {
            SetSkinAndWeapon(idOutfit, idBow);
        }
    }

    public void OnStartMove()
    {
        curTime = 0;
        isRun = true;
    }

    private void Update()
    {
        if (isUpgrading)
        {
            return;
        }

        // Stationary cycle: 4 seconds idle, attack, 2 seconds wait in EndAnim, then OnStart
        // repeats it, about every 6 seconds.
        if (isRun)
        {
            curTime += Time.deltaTime;
            float timeMove = 4f;
            if (isMove)
            {
                timeMove = 2f;
            }
            if (curTime > timeMove)
            {
                skeletonGraphic.AnimationState.SetAnimation(0, "attack", false);
                isRun = false;
                EndAnimAttack();
            }
        }
    }

    public void EndAnimAttack()
    {
        co = StartCoroutine(EndAnim());
    }

    public IEnumerator EndAnim()
    {
        yield return new WaitForSeconds(2f);
        if (isMove)
        {
            // Moving preview: after the attack and a 2-second wait it slides 400 units right over
            // 1 second, then OnCompleteTweenEndAnim runs.
            transform.DOLocalMoveX(transform.localPosition.x + 400, 1f).OnComplete(OnCompleteTweenEndAnim);
        }
        else
        {
            OnStart("0", "0", false);
        }
    }

    /// <summary>
    /// Snaps back to the x recorded in Awake and slides 400 units right again. isRun stays false
    /// during the slide, so the timer restarts only when OnStartMove fires at its end.
    /// </summary>
    public void OnCompleteTweenEndAnim()
    {
        transform.DOKill(false);
        if (co != null) StopCoroutine(co);
        transform.localPosition = new Vector3(startLocalPosX, transform.localPosition.y, transform.localPosition.z);
        transform.DOLocalMoveX(transform.localPosition.x + 400, 1f).OnComplete(OnStartMove);
        skeletonGraphic.AnimationState.SetAnimation(0, "idle01", true);
        curTime = 0;
        isRun = false;
    }

    /// <summary>
    /// Cancels any slide and pending step, centres the preview at x = 0, plays "update" and queues
    /// looping idle. Update stays paused until OnEndUpgradeAnim clears isUpgrading 2 seconds later.
    /// </summary>
    public void OnUpgradeAnim()
    {
        transform.DOKill(false);
        if (co != null) StopCoroutine(co);
        isUpgrading = true;
        transform.localPosition = new Vector3(0, transform.localPosition.y, transform.localPosition.z);
        skeletonGraphic.AnimationState.SetAnimation(0, "update", false);
        skeletonGraphic.AnimationState.AddAnimation(0, "idle01", true, 0);
        co = StartCoroutine(OnEndUpgradeAnim());
    }

    /// <summary>
    /// After 2 seconds this starts EndAnim, which waits 2 more seconds before sliding or
    /// restarting.
    /// </summary>
    public IEnumerator OnEndUpgradeAnim()
    {
        yield return new WaitForSeconds(2f);
        EndAnimAttack();
        curTime = 0;
        isRun = false;
        isUpgrading = false;
    }

    /// <summary>
    /// Builds Spine skin and attachment names from ids. For example, ("3", "5") gives skin "set3",
    /// "arrow/5" and "bowl/bow5", and an outfit id of "0" gives "empty". Bow ids are matched in
    /// order, so any id containing "V" maps to the VIP pair before "pine" or "reindeer" is checked.
    /// </summary>
    public void SetSkinAndWeapon(string idOutfit, string idBow)
    {
        string _idOutfit = "1";
        string _idBowArrow = "1";
        string _idBowl = "1";

        if (!idOutfit.Contains("_"))
        {
            if (Int32.Parse(idOutfit) > 0)
            {
                _idOutfit = "set" + idOutfit;
            }
            else
            {
                _idOutfit = "empty";
            }
        }
        else if (idOutfit.Contains("santa"))
        {
            _idOutfit = "santa_nigg";
        }
        else
        {
            _idOutfit = "set" + idOutfit;
        }

        if (idBow.Contains("V"))
        {
            _idBowArrow = "arrow/VIP";
            _idBowl = "bowl/VIP";
        }
        else if (idBow.Contains("pine"))
        {
            _idBowArrow = "arrow/pine_arrow";
            _idBowl = "bowl/pine_bow";
        }
        else if(idBow.Contains("reindeer"))
        {
            _idBowArrow = "arrow/reindeer_arrow";
            _idBowl = "bowl/reindeer_bow";
        }
        else
        {
            _idBowArrow = "arrow/" + idBow;
            _idBowl = "bowl/bow" + idBow;
        }

        // SetSlotsToSetupPose after SetSkin lets the slots pick up the new skin's attachments. The
        // arrow and bow overrides are then applied, and LateUpdate refreshes the graphic
        // immediately.
        skeletonGraphic.Skeleton.SetSkin(_idOutfit);
        skeletonGraphic.Skeleton.SetSlotsToSetupPose();
        skeletonGraphic.Skeleton.SetAttachment(attachments[0].slot, _idBowArrow);
        skeletonGraphic.Skeleton.SetAttachment(attachments[1].slot, _idBowl);
        skeletonGraphic.LateUpdate();
    }
}
