/*
 * Runs a player-controlled stick man. Each frame it turns either tutorial hand markers or screen
 * touches into bow draw and fire calls. On death it awards PvP points, hides the aim hints and
 * waits. It then offers a revive, ends the campaign or respawns a player, and destroys itself. PvE
 * input always drives Manager.instance.player1's bow. In PvP each instance drives its own bow and
 * finds its side from the sign of its x position together with GameController.instance.control. A
 * drag is carried by isClick and the bow's isInitial, drawingBow and startPos: a press sets
 * startPos, each later frame passes the offset from it to ContinueBowDraw, and release passes the
 * same offset to FireArrow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerController : StickMan
{
    /// <summary>
    /// World position where this player's claimed PvP touch began, written each time a touch is
    /// claimed.
    /// </summary>
    public Vector3 startTouchMode2Player;

    /// <summary>
    /// Position of the claimed finger in Input.touches; it is looked up again by fingerId every
    /// frame because indices shift when other fingers lift.
    /// </summary>
    [SerializeField]
    private int indexTouch;
    /// <summary>
    /// fingerId of the PvP touch this player owns; it stays fixed for the life of the touch, unlike
    /// its index.
    /// </summary>
    private int fingerIdTouch;

    /// <summary>
    /// Tutorial hand markers taken from UIManager in Start. While tay1 is active the tutorial is
    /// pressing or dragging at tay1's position; tay0 becoming active means release.
    /// </summary>
    public GameObject tay0;
    public GameObject tay1;

    /// <summary>
    /// Hides the aim hints for this player's side at once, then waits 3 seconds of scaled game
    /// time. In PvE the first death opens the revive panel and sets isRevive, so a later death goes
    /// to the lose path; nothing happens if the game has already ended. In PvP the matching
    /// player's draw is cleared and SpawnStickManPlayer is called before this object is destroyed.
    /// For example, with control 0 a player at x &gt; 0 uses hint set 2 and respawns through
    /// player2, while one at x &lt; 0 uses set 1 and player1.
    /// </summary>
    public override IEnumerator DestroyGameObject()
    {
        bow.ClearHintFire();
        effectShield.SetActive(false);

        if (GameController.instance.modePlay == Mode.PvE)
        {
            UIManager.instance.lineHintFire1.gameObject.SetActive(false);
            UIManager.instance.endHintFire1.SetActive(false);
            UIManager.instance.startHintFire1.SetActive(false);
        }
        else
        {
            // Side test repeated in Update, CaculateBonus and GetBomb: x > 0 with control 0, or x
            // < 0 with control 1, maps to the second hint set and player2. A player at exactly x =
            // 0 matches neither branch.
            if ((transform.position.x > 0 && GameController.instance.control == 0) || (transform.position.x < 0 && GameController.instance.control == 1))
            {
                UIManager.instance.lineHintFire2.gameObject.SetActive(false);
                UIManager.instance.endHintFire2.SetActive(false);
                UIManager.instance.startHintFire2.SetActive(false);
            }
            else if ((transform.position.x > 0 && GameController.instance.control == 1) || (transform.position.x < 0 && GameController.instance.control == 0))
            {
                UIManager.instance.lineHintFire1.gameObject.SetActive(false);
                UIManager.instance.endHintFire1.SetActive(false);
                UIManager.instance.startHintFire1.SetActive(false);
            }
        }
        yield return new WaitForSeconds(3f);
        if (GameController.instance.modePlay == Mode.PvE)
        {
            if (!Manager.instance.isEndGame)
            {
                // isRevive is a once-per-game flag: only the first death reaches the revive panel.
                if (!Manager.instance.isRevive)
                {
                    UIManager.instance.revivePanel.SetActive(true);
                    UIManager.instance.revivePanel.GetComponent<ReviveController>().OnStart();
                    // The panel sound plays only when the music setting is 1.
                    if (GameController.instance.music == 1)
                    {
                        UIManager.instance.revivePanel.GetComponent<AudioSource>().Play();
                    }
                    Manager.instance.isRevive = true;
                }
                else
                {
                    UIManager.instance.OnLoseGameModeCampain();
                    Manager.instance.OnEndLoseGameCampain();
                }
            }
        }
        else
        {
            if (transform.position.x > 0 && GameController.instance.control == 0 || transform.position.x < 0 && GameController.instance.control == 1)
            {
                // Stops the draw on the matching player reference before asking Manager to spawn
                // that side again.
                Manager.instance.player2.bow.drawingBow = false;
                Manager.instance.SpawnStickManPlayer(false, false, true);
            }
            else if (transform.position.x > 0 && GameController.instance.control == 1 || transform.position.x < 0 && GameController.instance.control == 0)
            {
                Manager.instance.player1.bow.drawingBow = false;
                Manager.instance.SpawnStickManPlayer(true, false, true);
            }
        }
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Hides StickMan's Start. The base runs first, then the drag state is reset and the tutorial
    /// markers are cached for Update.
    /// </summary>
    public new void Start()
    {
        base.Start();
        isClick = false;
        tay0 = UIManager.instance.tay0;
        tay1 = UIManager.instance.tay1;
    }

    /// <summary>
    /// Does nothing unless the game is running and this stick man isn't frozen. The tutorial PvE
    /// path replays the hand markers and skips base.Update. The normal path runs base.Update, then
    /// handles touches only while no UI element is under the pointer, the stick man is alive and
    /// canFire is set.
    /// </summary>
    private void Update()
    {
        if (GameController.instance.stateGame == StateGame.RunningGame)
        {
            if (isFreeze)
            {
                return;
            }

            // isPlayTutorial == 0 selects the tutorial branch, and only in PvE.
            if (GameController.instance.isPlayTutorial == 0 && GameController.instance.modePlay == Mode.PvE)
            {
                // First frame tay1 shows: start the shooting animation and anchor startPos at the
                // marker. isInitial makes sure the anchor is set only once per drag.
                if (!isClick)
                {
                    if (tay1.activeSelf)
                    {
                        stickManAnimation.stateStickMan = StateStickMan.Shooting;
                        stickManAnimation.OnShooting();
                        isClick = true;
                        Vector3 pos = new Vector3(tay1.transform.position.x, tay1.transform.position.y, 0);
                        if (Manager.instance.player1.bow.isInitial)
                        {
                            Manager.instance.player1.bow.isInitial = false;

                            Manager.instance.player1.bow.drawingBow = true;
                            Manager.instance.player1.bow.startPos = pos;
                        }
                    }
                }
                else
                {
                    // Later frames: the draw vector is tay1's position minus startPos.
                    if (tay1.activeSelf)
                    {
                        Vector3 pos = new Vector3(tay1.transform.position.x, tay1.transform.position.y, 0);

                        if (Manager.instance.player1.bow.drawingBow)
                        {
                            Manager.instance.player1.bow.ContinueBowDraw(pos - Manager.instance.player1.bow.startPos, false);
                        }
                    }
                }

                // tay0 showing ends the drag. The shot uses tay1's current position; for example,
                // startPos (1, 2, 0) with tay1 at (-1, 1) gives FireArrow((-2, -1, 0)).
                if (isClick && tay0.activeSelf)
                {
                    isClick = false;
                    Vector3 pos = new Vector3(tay1.transform.position.x, tay1.transform.position.y, 0);

                    if (Manager.instance.player1.bow.drawingBow)
                    {
                        Manager.instance.player1.bow.FireArrow(pos - Manager.instance.player1.bow.startPos, false);
                    }
                }
            }
            else
            {
                base.Update();
                if (!EventSystem.current.IsPointerOverGameObject() && !isDie && canFire)
                {
                    if (GameController.instance.modePlay == Mode.PvE)
                    {
                        // PvE reads only the newest touch (last index), whatever finger it belongs
                        // to.
                        if (Input.touchCount > 0)
                        {
                            // A new press clears isClick and sets isInitial, so the branch below
                            // starts a fresh drag in this same frame.
                            if (Input.touches[Input.touchCount - 1].phase == TouchPhase.Began)
                            {
                                isClick = false;
                                Manager.instance.player1.bow.isInitial = true;
                            }

                            // Start of a drag: place the start hint, collapse the hint line to one
                            // point at the touch, and anchor startPos there.
                            if (!isClick)
                            {
                                stickManAnimation.stateStickMan = StateStickMan.Shooting;
                                stickManAnimation.OnShooting();
                                isClick = true;
                                Vector3 pos = Camera.main.ScreenToWorldPoint(Input.touches[Input.touchCount - 1].position);

                                UIManager.instance.startHintFire1.transform.position = new Vector2(pos.x, pos.y);
                                UIManager.instance.startHintFire1.SetActive(true);

                                UIManager.instance.lineHintFire1.SetPosition(0, new Vector2(pos.x, pos.y));
                                UIManager.instance.lineHintFire1.SetPosition(1, new Vector2(pos.x, pos.y));

                                if (Manager.instance.player1.bow.isInitial)
                                {
                                    Manager.instance.player1.bow.isInitial = false;

                                    Manager.instance.player1.bow.drawingBow = true;
                                    Manager.instance.player1.bow.startPos = pos;
                                }
                            }
                            else
                            {
                                // Drag frames: move the end hint and the line's second point to
                                // the touch, then draw with the offset from startPos.
                                Vector3 pos = Camera.main.ScreenToWorldPoint(Input.touches[Input.touchCount - 1].position);
                                UIManager.instance.endHintFire1.transform.position = new Vector2(pos.x, pos.y);

                                UIManager.instance.lineHintFire1.SetPosition(1, new Vector2(pos.x, pos.y));

                                UIManager.instance.lineHintFire1.gameObject.SetActive(true);
                                UIManager.instance.endHintFire1.SetActive(true);

                                if (Manager.instance.player1.bow.drawingBow)
                                {
                                    Manager.instance.player1.bow.ContinueBowDraw(pos - Manager.instance.player1.bow.startPos, false);
                                }
                            }
                            // Ended is checked after the draw update above, so the release frame
                            // draws once more and then fires with the final offset and hides the
                            // hints.
                            if (Input.touches[Input.touchCount - 1].phase == TouchPhase.Ended)
                            {
                                UIManager.instance.lineHintFire1.gameObject.SetActive(false);
                                UIManager.instance.endHintFire1.SetActive(false);
                                UIManager.instance.startHintFire1.SetActive(false);

                                isClick = false;
                                Vector3 pos = Camera.main.ScreenToWorldPoint(Input.touches[Input.touchCount - 1].position);

                                if (Manager.instance.player1.bow.drawingBow)
                                {
                                    Manager.instance.player1.bow.FireArrow(pos - Manager.instance.player1.bow.startPos, false);
                                }
                            }
                        }
                    }
                    else
                    {
                        // PvP allows two players on one screen. Each instance claims only a newly
                        // begun touch on its own half and then follows that finger by fingerId.
                        if (Input.touchCount > 0)
                        {
                            if (Input.touches[Input.touchCount - 1].phase == TouchPhase.Began)
                            {
                                Vector3 TempPos = Camera.main.ScreenToWorldPoint(Input.touches[((Input.touchCount - 1))].position);
                                // This test and the next one do the same work. Together they claim
                                // a touch whenever it lands on the same side of x = 0 as this
                                // player and control is 0 or 1; a touch at exactly x = 0 counts as
                                // the right side.
                                if (TempPos.x < 0 && transform.position.x < 0 && GameController.instance.control == 0
                                    || TempPos.x >= 0 && transform.position.x >= 0 && GameController.instance.control == 1)
                                {
                                    // isInitial is set and then consumed below, so every claimed
                                    // press re-anchors startPos at the touch point.
                                    isClick = false;
                                    bow.isInitial = true;

                                    indexTouch = Input.touchCount - 1;
                                    fingerIdTouch = Input.touches[indexTouch].fingerId;
                                    startTouchMode2Player = TempPos;
                                    Vector3 pos2 = Camera.main.ScreenToWorldPoint(Input.touches[indexTouch].position);
                                    isClick = true;
                                    stickManAnimation.stateStickMan = StateStickMan.Shooting;
                                    stickManAnimation.OnShooting();

                                    if (bow.isInitial)
                                    {
                                        bow.isInitial = false;
                                        bow.drawingBow = true;
                                        bow.startPos = pos2;
                                    }
                                }
                                else if (TempPos.x >= 0 && transform.position.x >= 0 && GameController.instance.control == 0
                                    || TempPos.x < 0 && transform.position.x < 0 && GameController.instance.control == 1)
                                {
                                    isClick = false;
                                    bow.isInitial = true;

                                    indexTouch = Input.touchCount - 1;
                                    fingerIdTouch = Input.touches[indexTouch].fingerId;
                                    startTouchMode2Player = TempPos;

                                    Vector3 pos2 = Camera.main.ScreenToWorldPoint(Input.touches[indexTouch].position);
                                    isClick = true;
                                    stickManAnimation.stateStickMan = StateStickMan.Shooting;
                                    stickManAnimation.OnShooting();

                                    if (bow.isInitial)
                                    {
                                        bow.isInitial = false;
                                        bow.drawingBow = true;
                                        bow.startPos = pos2;
                                    }
                                }
                            }

                            if (isClick)
                            {
                                // Finds the claimed finger again. If it is gone, the drag is
                                // dropped without firing and the rest of Update is skipped.
                                indexTouch = Array.FindIndex(Input.touches, t => t.fingerId == fingerIdTouch);
                                if (indexTouch < 0)
                                {
                                    isClick = false;
                                    return;
                                }

                                Vector3 pos = Camera.main.ScreenToWorldPoint(Input.touches[indexTouch].position);

                                if (bow.drawingBow)
                                {
                                    bow.ContinueBowDraw(pos - bow.startPos, false);
                                }

                                // Release fires with the final offset and frees the claim so a new
                                // press can be taken.
                                if (Input.touches[indexTouch].phase == TouchPhase.Ended)
                                {
                                    Vector3 pos2 = Camera.main.ScreenToWorldPoint(Input.touches[indexTouch].position);

                                    if (bow.drawingBow)
                                    {
                                        bow.FireArrow(pos2 - bow.startPos, false);
                                    }
                                    isClick = false;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The base applies the damage; CaculateBonus then handles a possible death using the body part
    /// that was hit.
    /// </summary>
    public override void GetHit(float damage, string bodyPart, ParticleSystem effectBody, ParticleSystem effectHead, float angle)
    {
        base.GetHit(damage, bodyPart, effectBody, effectHead, angle);
        CaculateBonus(bodyPart);
    }

    /// <summary>
    /// When curHp has reached 0 or below, this stops the health bar coroutine, recycles the bar's
    /// parent object, releases the helmet and starts DestroyGameObject. In PvP it also adds 2
    /// points for "Head" and 1 otherwise to the other side. For example, with control 0 a player
    /// dying at x &lt; 0 adds to score2 and refreshes that label with SetScoreTxtPlayer(false).
    /// </summary>
    public override void CaculateBonus(string bodyPart)
    {
        base.CaculateBonus(bodyPart);
        if (curHp <= 0)
        {
            if (animHeathBar != null)
            {
                StopCoroutine(animHeathBar);
            }
            healthBar.transform.parent.gameObject.Recycle();
            ReleaseOutfit();
            if (GameController.instance.modePlay == Mode.PvP)
            {
                int bonusScore = 1;
                if (bodyPart.Equals("Head"))
                {
                    bonusScore = 2;
                }
                if ((transform.position.x < 0 && GameController.instance.control == 0) || (transform.position.x > 0 && GameController.instance.control == 1))
                {
                    GameController.instance.score2 += bonusScore;
                    UIManager.instance.SetScoreTxtPlayer(false);
                }
                else if ((transform.position.x < 0 && GameController.instance.control == 1) || (transform.position.x > 0 && GameController.instance.control == 0))
                {
                    GameController.instance.score1 += bonusScore;
                    UIManager.instance.SetScoreTxtPlayer(true);
                }
            }
            StartCoroutine(DestroyGameObject());
        }
    }

    /// <summary>
    /// With isShield set, the bomb is ignored entirely. A bomb kill follows the same teardown as
    /// CaculateBonus but always scores 1 in PvP, whatever was hit.
    /// </summary>
    public override void GetBomb(float damage)
    {
        if (!isShield)
        {
            base.GetBomb(damage);
            if (curHp <= 0)
            {
                if (animHeathBar != null)
                {
                    StopCoroutine(animHeathBar);
                }
                healthBar.transform.parent.gameObject.Recycle();
                ReleaseOutfit();
                int bonusScore = 1;

                if (GameController.instance.modePlay == Mode.PvP)
                {
                    if ((transform.position.x < 0 && GameController.instance.control == 0) || (transform.position.x > 0 && GameController.instance.control == 1))
                    {
                        GameController.instance.score2 += bonusScore;
                        UIManager.instance.SetScoreTxtPlayer(false);
                    }
                    else if ((transform.position.x < 0 && GameController.instance.control == 1) || (transform.position.x > 0 && GameController.instance.control == 0))
                    {
                        GameController.instance.score1 += bonusScore;
                        UIManager.instance.SetScoreTxtPlayer(true);
                    }
                }

                StartCoroutine(DestroyGameObject());
            }
        }
    }

    /// <summary>
    /// Reparents the helmet to the stick man root, unlocks its Rigidbody2D constraints and pushes
    /// it with the velocity of the body under armToBowParent's first child's first child, applied
    /// as a force.
    /// </summary>
    public void ReleaseOutfit()
    {
        if (helmet != null)
        {
            helmet.transform.parent = transform;
            helmet.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;

            helmet.GetComponent<Rigidbody2D>().AddForce(armToBowParent.transform.GetChild(0).GetChild(0).GetComponent<Rigidbody2D>().velocity);
        }
    }
}
