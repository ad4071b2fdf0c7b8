/*
 * Drives a stick figure's 2D bow: it places arrows on the bow, swings the bow around a centre
 * point as a drag vector changes, draws the string, bends the drawing arm, and launches arrows
 * with speeds derived from a clamped angle and force. OnStart records the swing radius and calls
 * BeginBowDraw, which spawns the main arrow and hands off to SetBeginFire. ContinueBowDraw (manual
 * drag) or EnemyContinueBowDraw (scripted force) then runs each frame, updating the shared string
 * offset diffToLineBow that RenderBowString and CaculateArmToLineBow both read. FireArrow sets the
 * arrow speeds and starts a coroutine that, after short delays, clears the arrow references and
 * re-arms a living player through BeginBowDraw. CaculateAngleAndForceToTarget works the same
 * ballistic model backwards to give AI shots an angle and force.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Needs stickMan, BowShaft, centre, the four anchors and the Arrow prefab assigned before OnStart,
/// since nearly every method dereferences them without checks.
/// </summary>
public class BowScript : MonoBehaviour
{
    public GameObject bowUI;
    public GameObject arrowUI;
    public string idAnim;
    // ############################# BOW STRUCTURE IN UNITY #############################
    [Header("Bow Structure")]
    [Tooltip("Bow shaft game object. This is the object that should be rotated and moved to change the bow position in the world.")]
    public GameObject BowShaft;
    /// <summary>
    /// Point the drawing arm is aimed from, and the start point of every predicted trajectory in
    /// CaculateHintFire.
    /// </summary>
    public GameObject armFollow;
    [Tooltip("Top anchor of the bow, usually attached to the top end of the bow.")]
    public GameObject TopAnchor;
    [Tooltip("Bottom anchor of the bow, usually attached to the bottom end of the bow.")]
    public GameObject BottomAnchor;
    [Tooltip("Used to determine the minimum draw strength of the bow string.")]
    public GameObject MinDrawAnchor;
    [Tooltip("Used to determine the maximum draw strength of the bow string. Distance from this to MinDrawAnchor is compared against how far they actually drew back the bow string to calculate final arrow velocity.")]
    public GameObject MaxDrawAnchor;

    // ############################# BOW CONTROL #############################
    [Header("Bow Firing")]
    [Tooltip("Arrow object to clone when firing.")]
    public GameObject Arrow;
    /// <summary>
    /// The only string renderer these methods draw; RenderBowString switches it between a
    /// three-point world-space line and a two-point local-space line.
    /// </summary>
    public LineRenderer bowStringLineRenderer1;
    public LineRenderer bowStringLineRenderer2;
    private AudioSource audioSource;
    /// <summary>
    /// True between SetBeginFire with drawing requested and FireArrow or ReleaseBow;
    /// RenderBowString only bends the string while this is set and diffToLineBow is non-zero.
    /// </summary>
    public bool drawingBow = false;
    /// <summary>
    /// Body that ReleaseBow turns on and pushes.
    /// </summary>
    [SerializeField] private Rigidbody2D rigid;
    /// <summary>
    /// Main arrow, parented to BowShaft by BeginBowDraw; the firing coroutines set it to null once
    /// it has been launched.
    /// </summary>
    [SerializeField] private GameObject currentArrow;
    /// <summary>
    /// Extra arrow for the double and triple modes, created by AddItemToArrow as a child of
    /// currentArrow and set to null once fired.
    /// </summary>
    [SerializeField] private GameObject currentArrow1;
    /// <summary>
    /// Second extra arrow, only created in the triple modes.
    /// </summary>
    [SerializeField] private GameObject currentArrow2;
    [Tooltip("Allow the bow to rotate this much in radians (+/-) from the bow start angle. 90 degrees would be about 1.6.")]
    public float MaxRotationAngleRadians = 0.6f;

    private float cooldownTimer = 0f;

    /// <summary>
    /// Vector from MinDrawAnchor toward MaxDrawAnchor scaled by how far the string is pulled;
    /// Vector3.zero means a slack string to both RenderBowString and CaculateArmToLineBow.
    /// </summary>
    private Vector3 diffToLineBow = Vector3.zero;

    // ############################# SCRIPT COMPUTER VARIABLES #############################
    [HideInInspector]
    public float angleAutoFire = 0;
    /// <summary>
    /// Output pair of CaculateAngleAndForceToTarget: angleAutoFire is in radians and forceAutoFire
    /// is the draw strength to go with it.
    /// </summary>
    [HideInInspector]
    public float forceAutoFire = 0;

    /// <summary>
    /// Distance from centre to BowShaft, taken along x in OnStart; every pose places the bow on a
    /// circle of this radius around centre.
    /// </summary>
    private float radiusBowRotate;

    /// <summary>
    /// When true, SetBeginFire stores a zero startPos instead of reading the mouse; set by OnStart,
    /// by the reset coroutines and by a drag too short to fire.
    /// </summary>
    public bool isInitial = false;
    /// <summary>
    /// Set by ReleaseBow after its delay.
    /// </summary>
    public bool isRelease = false;
    /// <summary>
    /// Passed by BeginBowDraw to SetBeginFire to decide whether AddItemToArrow runs.
    /// </summary>
    public bool isAddItem = false;

    public StickMan stickMan;
    /// <summary>
    /// Per-arrow damage handed to Arrow.OnStart; the parameterless OnStart raises it by bow upgrade
    /// level.
    /// </summary>
    public float damage;
    /// <summary>
    /// Spacing and count factor for trajectory dots in CaculateHintFire; it is the loop step there,
    /// so it must be positive whenever the preview runs in that mode.
    /// </summary>
    public int range;
    /// <summary>
    /// Counts draw frames past the dead zone; the draw sound plays only while it is zero, and
    /// FireArrow resets it.
    /// </summary>
    public int countKeoCung;

    [SerializeField] private float ratioForAngleRotateBow;
    /// <summary>
    /// Maximum bow tilt in degrees either side of level; every draw and fire path clamps the angle
    /// to it, and since FireArrow takes its tangent it has to stay below 90.
    /// </summary>
    [SerializeField] private float maxAngle;
    [SerializeField] private Transform centre;
    /// <summary>
    /// Multiplier from draw force to arrow speed, used in firing, prediction and the inverse aim
    /// calculation alike.
    /// </summary>
    [SerializeField] private float ratioPerForce;
    /// <summary>
    /// Upper bound on the force taken from the drag length.
    /// </summary>
    [SerializeField] private float maxForce;
    /// <summary>
    /// Vertical local offset of the extra arrows in the "together" layouts.
    /// </summary>
    [SerializeField] private float diffYToTrippleArrow;
    /// <summary>
    /// Added to or subtracted from the vertical launch speed of the extra arrows, so it spreads a
    /// volley by speed rather than by rotation.
    /// </summary>
    [SerializeField] private float diffAngleToTrippleArrow;
    /// <summary>
    /// The four volley flags are checked in a fixed order (triple together, triple discrete, double
    /// together, double discrete) in AddItemToArrow and FireArrow, so the first one set wins.
    /// </summary>
    public bool isTrippleArrowTogether;
    public bool isDoubleArrowTogether;

    /// <summary>
    /// Discrete modes stack the extra arrows on the main one and fire them one after another 0.1
    /// seconds apart.
    /// </summary>
    public bool isTrippleArrowDiscrete;
    public bool isDoubleArrowDiscrete;

    /// <summary>
    /// Item flags checked in this order in AddItemToArrow; only the first one set is applied to the
    /// arrows.
    /// </summary>
    public bool isFireArrow;
    public bool isIceArrow;
    public bool isBombArrow;
    /// <summary>
    /// Passed unchanged to every Arrow.OnStart call, together with damage.
    /// </summary>
    public float timeDie;
    /// <summary>
    /// Also passed to Arrow.OnStart, next to damageFreeze.
    /// </summary>
    public float timeFreeze;
    public float damageFreeze;
    /// <summary>
    /// Prefab spawned once per trajectory dot under Manager.instance.poolTF; ClearHintFire finds
    /// the copies by their "HintFire" tag.
    /// </summary>
    public GameObject hintFire;

    /// <summary>
    /// Zero when isInitial is set, otherwise the mouse position in world space at the moment the
    /// draw began.
    /// </summary>
    public Vector3 startPos;

    /// <summary>
    /// Holds the most recent coroutine started by FireArrow, so it can be stopped from outside.
    /// </summary>
    [HideInInspector] public Coroutine fireArrowDicrete = null;

    // Angle between two given angles.
    private float DifferenceBetweenAngles(float angle1, float angle2)
    {
        // Wraps the raw difference into the -π..π range through sin and cos; for example 3.0 minus
        // -3.0 gives 6.0, which comes back as 6.0 - 2π, about -0.283.
        float diff = angle1 - angle2;
        return Mathf.Atan2(Mathf.Sin(diff), Mathf.Cos(diff));
    }

    // Render the bowstring so it connects between the two anchors.
    public void RenderBowString()
    {
        // Anchor positions are read in world space, because the drawn string uses world
        // coordinates.
        Vector3 top = TopAnchor.transform.position;
        Vector3 bottom = BottomAnchor.transform.position;

        // If we are holding the bow back, use the draw point for the middle position of the bow string.
        if (drawingBow)
        {
            // Middle point sits 1.25 times the Arrow prefab's x scale beyond the offset along its
            // own direction: with a magnitude of 2 and a scale of 1 the factor is 1 + 1.25/2 =
            // 1.625, which puts the point 3.25 units out. CaculateArmToLineBow uses the same
            // formula so the hand stays on the string.
            if (diffToLineBow.magnitude != 0)
            {
                bowStringLineRenderer1.useWorldSpace = true;
                bowStringLineRenderer1.positionCount = 3;
                bowStringLineRenderer1.SetPosition(0, top);
                bowStringLineRenderer1.SetPosition(1, MinDrawAnchor.transform.position + diffToLineBow * (1 + 1.25f/(diffToLineBow.magnitude) * Arrow.transform.localScale.x));
                bowStringLineRenderer1.SetPosition(2, bottom);
            }
            else
            {
                // Slack string is drawn in the renderer's own space as a vertical segment from its
                // origin, as long as the anchor distance, so it lines up with the anchors only if
                // the renderer's transform sits at the top anchor.
                bowStringLineRenderer1.useWorldSpace = false;
                bowStringLineRenderer1.positionCount = 2;
                bowStringLineRenderer1.SetPosition(1, new Vector3(0, -Vector2.Distance(bottom, top)));
                bowStringLineRenderer1.SetPosition(0, Vector2.zero);
            }
        }
        else
        {
            // Not drawing gives the same straight local-space string as a zero offset.
            bowStringLineRenderer1.useWorldSpace = false;
            bowStringLineRenderer1.positionCount = 2;
            bowStringLineRenderer1.SetPosition(1, new Vector3(0, -Vector2.Distance(bottom, top)));
            bowStringLineRenderer1.SetPosition(0, Vector2.zero);
        }
    }

    /// <summary>
    /// Interpolates linearly from MinDrawAnchor to MaxDrawAnchor as the magnitude of diff goes from
    /// 0 to 5, and stops at MaxDrawAnchor from 5 upward; a magnitude of 2.5 lands halfway. Callers
    /// pass the drag multiplied by 5, so a drag of length 1 is a full draw.
    /// </summary>
    private Vector3 GetArrowPositionForDraw(Vector3 diff)
    {
        Vector3 tempPos = new Vector3();
        tempPos.z = 0;
        // In the double-together layout the result is raised 0.1 units in world y in both
        // branches.
        if (diff.magnitude >= 5)
        {
            if (isDoubleArrowTogether)
            {
                Vector3 temp = MaxDrawAnchor.transform.position;
                tempPos = new Vector3(temp.x, MaxDrawAnchor.transform.position.y + 0.1f, 0);
            }
            else
            {
                tempPos = MaxDrawAnchor.transform.position;
            }
        }
        else
        {
            tempPos = MinDrawAnchor.transform.position
                    + (MaxDrawAnchor.transform.position - MinDrawAnchor.transform.position) * diff.magnitude / 5;
            if (isDoubleArrowTogether)
            {
                tempPos = new Vector3(tempPos.x, tempPos.y + 0.1f, 0);
            }
        }

        return tempPos;

    }

    /// <summary>
    /// Obtains a fresh main arrow from Arrow.Spawn with BowShaft as its parent, tags it with the
    /// owner's ID, then sets up the pose and any extras through SetBeginFire.
    /// </summary>
    public void BeginBowDraw(bool isDrawlingBow)
    {
        currentArrow = Arrow.Spawn(BowShaft.transform);
        currentArrow.GetComponent<Arrow>().OnPreStart(stickMan.ID);

        SetBeginFire(isDrawlingBow, isAddItem);
    }

    /// <summary>
    /// Resets the string, sets the arrow's owner, and either hides the arrow for a drag to come or
    /// snaps the bow, head and arm into the fixed resting pose; extras and items follow, and
    /// drawingBow is set last.
    /// </summary>
    public void SetBeginFire(bool isDrawlingBow, bool addItem)
    {
        // Clearing the offset first makes the arm solve and the string render below treat the
        // string as slack.
        diffToLineBow = Vector3.zero;
        if (!stickMan.isPlayer)
            currentArrow.GetComponent<Arrow>().ownArrow = OwnArrow.Enemy;
        else
        {
            currentArrow.GetComponent<Arrow>().ownArrow = OwnArrow.Player;
        }

        // During a drag the arrow stays hidden until ContinueBowDraw has moved past its dead zone.
        if (isDrawlingBow)
        {
            currentArrow.SetActive(false);
        }
        else
        {
            currentArrow.SetActive(true);
            // Rest pose tilts the bow 55 degrees and places it on the radiusBowRotate circle
            // around centre, so OnStart must have set that radius before this runs.
            BowShaft.transform.localRotation = Quaternion.AngleAxis(55f, Vector3.forward);
            BowShaft.transform.localPosition = new Vector3(radiusBowRotate * Mathf.Cos(0.9599311f) + centre.transform.localPosition.x, radiusBowRotate * Mathf.Sin(0.9599311f) + centre.transform.localPosition.y, 0);

            stickMan.headParent.transform.localRotation = Quaternion.AngleAxis(0f, Vector3.forward);
            // Arm rotation is set in world space with the sign flipped by facing, so the arm
            // mirrors with the figure.
            if (stickMan.dirFire == DirectionFire.Right)
            {
                stickMan.armToBowParent.transform.rotation = Quaternion.AngleAxis(-55f, Vector3.forward);
            }
            else
            {
                stickMan.armToBowParent.transform.rotation = Quaternion.AngleAxis(55, Vector3.forward);
            }

            currentArrow.transform.localRotation = Quaternion.AngleAxis(0f, Vector3.forward);
            // Re-solves the drawing arm for the new bow position with a slack string.
            CaculateArmToLineBow();
        }

        // A zero diff places the arrow at MinDrawAnchor, the undrawn nock point.
        var x = GetArrowPositionForDraw(Vector3.zero);
        currentArrow.transform.position = x;

        if (isInitial)
        {
            startPos = Vector3.zero;
        }
        else
            startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        // Extras are created after the main arrow is placed, because AddItemToArrow parents them
        // to it and sets local offsets.
        if (addItem)
            AddItemToArrow(isDrawlingBow);

        drawingBow = isDrawlingBow;

        RenderBowString();
    }

    /// <summary>
    /// Per-frame update of a manual or auto draw: drags of length 0.2 or less change nothing but
    /// the string render. Above that it places the arrow, clamps the aim angle, swings bow, head
    /// and arms, and refreshes the string offset and the PvE player's trajectory preview.
    /// </summary>
    public void ContinueBowDraw(Vector3 diff, bool isAuto)
    {
        if (diff.magnitude > 0.2f)
        {
            // Draw sound plays only on the first frame past the dead zone, because countKeoCung is
            // not reset until FireArrow.
            if(countKeoCung == 0)
                SoundAndAudioManager.instance.SetAudioHuman(stickMan.GetComponent<AudioSource>(), SoundAndAudioManager.instance.keoCung);
            countKeoCung++;
            // Multiplying by 5 makes a drag of length 1 reach MaxDrawAnchor; for example a drag of
            // 0.4 becomes magnitude 2, two fifths of the way.
            Vector3 arrowPos = GetArrowPositionForDraw(diff * 5);
            float angleBowRotation = 0;

            // Arrows hidden by SetBeginFire become visible here, extras included for the
            // "together" layouts.
            currentArrow.SetActive(true);
            if (isTrippleArrowTogether)
            {
                currentArrow1.SetActive(true);
                currentArrow2.SetActive(true);
            }
            else if (isDoubleArrowTogether)
            {
                currentArrow1.SetActive(true);
            }

            currentArrow.transform.position = arrowPos;

            float angle = Mathf.Atan2(diff.y, diff.x);
            if (stickMan.dirFire == DirectionFire.Right && !isAuto)
                angle = GamePlayProcess.CaculateAngle(angle);
            // An auto angle beyond ±maxAngle is turned by π to face the other way: with maxAngle
            // 60, -2.5 rad (about -143°) becomes 0.64 rad, still inside the limit.
            if(isAuto)
            {
                if (angle < -maxAngle*Mathf.Deg2Rad)
                    angle += Mathf.PI;
                else if(angle > maxAngle*Mathf.Deg2Rad)
                    angle -= Mathf.PI;
            }

            // maxAngle/Rad2Deg is the same value as maxAngle*Deg2Rad, so this clamps to ±maxAngle
            // degrees in radians.
            if (angle > maxAngle/Mathf.Rad2Deg)
            {
                angle = maxAngle/Mathf.Rad2Deg;
            }
            else if (angle < -maxAngle/Mathf.Rad2Deg)
            {
                angle = -maxAngle/Mathf.Rad2Deg;
            }

            // Head follows the aim but only up to 25 degrees either way; the bow itself keeps the
            // full clamped angle.
            if(angle > 25*Mathf.Deg2Rad)
            {
                angleBowRotation = 25*Mathf.Deg2Rad;
            }
            else if(angle < -25*Mathf.Deg2Rad)
            {
                angleBowRotation = -25*Mathf.Deg2Rad;
            }
            else
            {
                angleBowRotation = angle;
            }


            BowShaft.transform.localRotation = Quaternion.AngleAxis(angle*Mathf.Rad2Deg, Vector3.forward);
            // Bow slides along its circle around centre: with radius 1 and angle 0.5 it sits at
            // (0.878, 0.479) from centre in local space.
            Vector3 tempPos = new Vector3(radiusBowRotate * Mathf.Cos(angle) + centre.transform.localPosition.x, radiusBowRotate * Mathf.Sin(angle) + centre.transform.localPosition.y, 0);
            BowShaft.transform.localPosition = tempPos;

            stickMan.headParent.transform.localRotation = Quaternion.AngleAxis(-angleBowRotation*Mathf.Rad2Deg, Vector3.forward);
            // Arrow rotation is multiplied by the x scales of this object and of the stick man, so
            // a mirrored figure (scale -1) gets the opposite rotation.
            currentArrow.transform.rotation = Quaternion.AngleAxis(angle * transform.localScale.x * stickMan.transform.localScale.x*Mathf.Rad2Deg, Vector3.forward);

            // String offset is at full length once the raw drag reaches 1 and scales linearly
            // below that, matching the arrow placement above.
            if(diff.magnitude >= 1)
            {
                diffToLineBow = MaxDrawAnchor.transform.position - MinDrawAnchor.transform.position;
            }
            else
            {
                diffToLineBow = (MaxDrawAnchor.transform.position - MinDrawAnchor.transform.position) * diff.magnitude;
            }

            // Aims the bow arm along the line from armFollow to the arm's pivot; facing right adds
            // π so the arm points the other way along that line.
            float angleNew = Mathf.Atan2(stickMan.armToBowParent.transform.position.y - armFollow.transform.position.y,
                            (stickMan.armToBowParent.transform.position - armFollow.transform.position).x);			
			if(stickMan.dirFire == DirectionFire.Right)
				stickMan.armToBowParent.transform.rotation = Quaternion.AngleAxis((angleNew + Mathf.PI)*Mathf.Rad2Deg, Vector3.forward);
			else
			{
				stickMan.armToBowParent.transform.rotation = Quaternion.AngleAxis(angleNew*Mathf.Rad2Deg, Vector3.forward);
			}
            // Re-solved after diffToLineBow is updated, because the hand's target is derived from
            // it.
            CaculateArmToLineBow();

            // Only the player's draw in PvE mode shows the predicted path.
            if(GameController.instance.modePlay == Mode.PvE)
            {
                if(stickMan.isPlayer)
                {
                    CaculateHintFire(diff, angle);
                }
            }
        }

        RenderBowString();
    }

    /// <summary>
    /// Scripted draw for a computer-controlled figure: unlike ContinueBowDraw it has no dead zone
    /// and always runs the full pose update. The drag direction is scaled by force, which sets how
    /// far the arrow is pulled back.
    /// </summary>
    public void EnemyContinueBowDraw(Vector3 diff, bool isAuto, float force)
    {
        Vector3 arrowPos;
        // A negative force also counts as a draw; it reverses diff, so the angle below shifts by π
        // and the isAuto correction can turn it back.
        if (Mathf.Abs(force) > 0)
        {
            // Example: a unit direction with force 0.5 becomes magnitude 0.5, which after the
            // factor 5 puts the arrow halfway between the anchors.
            diff *= force;
            arrowPos = GetArrowPositionForDraw(diff * 5);
            if(countKeoCung == 0)
                SoundAndAudioManager.instance.SetAudioHuman(stickMan.GetComponent<AudioSource>(), SoundAndAudioManager.instance.keoCung);
            countKeoCung++;

            
        }
        else
        {
            // With zero force the arrow rests at MinDrawAnchor, but the aim angle below still
            // comes from the unscaled diff, so the bow can swing without drawing.
            arrowPos = GetArrowPositionForDraw(Vector3.zero);
        }

        float angleBowRotation = 0;

        currentArrow.SetActive(true);
        if (isTrippleArrowTogether)
        {
            currentArrow1.SetActive(true);
            currentArrow2.SetActive(true);
        }
        else if (isDoubleArrowTogether)
        {
            currentArrow1.SetActive(true);
        }

        currentArrow.transform.position = arrowPos;

        float angle = Mathf.Atan2(diff.y, diff.x);
        if (stickMan.dirFire == DirectionFire.Right && !isAuto)
            angle = GamePlayProcess.CaculateAngle(angle);
        if (isAuto)
        {
            if (angle < -maxAngle * Mathf.Deg2Rad)
                angle += Mathf.PI;
            else if (angle > maxAngle * Mathf.Deg2Rad)
                angle -= Mathf.PI;
        }

        if (angle > maxAngle / Mathf.Rad2Deg)
        {
            angle = maxAngle / Mathf.Rad2Deg;
        }
        else if (angle < -maxAngle / Mathf.Rad2Deg)
        {
            angle = -maxAngle / Mathf.Rad2Deg;
        }

        if (angle > 25 * Mathf.Deg2Rad)
        {
            angleBowRotation = 25 * Mathf.Deg2Rad;
        }
        else if (angle < -25 * Mathf.Deg2Rad)
        {
            angleBowRotation = -25 * Mathf.Deg2Rad;
        }
        else
        {
            angleBowRotation = angle;
        }


        BowShaft.transform.localRotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, Vector3.forward);
        Vector3 tempPos = new Vector3(radiusBowRotate * Mathf.Cos(angle) + centre.transform.localPosition.x, radiusBowRotate * Mathf.Sin(angle) + centre.transform.localPosition.y, 0);
        BowShaft.transform.localPosition = tempPos;

        stickMan.headParent.transform.localRotation = Quaternion.AngleAxis(-angleBowRotation * Mathf.Rad2Deg, Vector3.forward);
        currentArrow.transform.rotation = Quaternion.AngleAxis(angle * transform.localScale.x * stickMan.transform.localScale.x * Mathf.Rad2Deg, Vector3.forward);

        // Zero force leaves the string slack even though the bow has swung.
        if (Mathf.Abs(force) > 0 )
        {
           if(diff.magnitude >= 1)
            {
                diffToLineBow = MaxDrawAnchor.transform.position - MinDrawAnchor.transform.position;
            }
            else
            {
                diffToLineBow = (MaxDrawAnchor.transform.position - MinDrawAnchor.transform.position) * diff.magnitude;
            }
        }
        else
        {
            diffToLineBow = Vector3.zero;
        }
        
        float angleNew = Mathf.Atan2(stickMan.armToBowParent.transform.position.y - armFollow.transform.position.y,
                        (stickMan.armToBowParent.transform.position - armFollow.transform.position).x);
		if(stickMan.dirFire == DirectionFire.Right)
			stickMan.armToBowParent.transform.rotation = Quaternion.AngleAxis((angleNew + Mathf.PI)*Mathf.Rad2Deg, Vector3.forward);
		else
		{
			stickMan.armToBowParent.transform.rotation = Quaternion.AngleAxis(angleNew*Mathf.Rad2Deg, Vector3.forward);
		}
        CaculateArmToLineBow();
        // Preview only appears when the figure driven by this method is the player in PvE.
        if(GameController.instance.modePlay == Mode.PvE)
        {
            if(stickMan.isPlayer)
            {
                CaculateHintFire(diff, angle);
            }
        }

        RenderBowString();

    }

    /// <summary>
    /// Poses bow, head and arm for a given angle in radians without drawing; the angle is not
    /// clamped to maxAngle here, and diffToLineBow is left as it is, so the arm solve uses the
    /// current string state.
    /// </summary>
    public void OnStickManIdle(float angle)
    {
        float angleBowRotation = 0;
        if (angle > 25 * Mathf.Deg2Rad)
        {
            angleBowRotation = 25 * Mathf.Deg2Rad;
        }
        else if (angle < -25 * Mathf.Deg2Rad)
        {
            angleBowRotation = -25 * Mathf.Deg2Rad;
        }
        else
        {
            angleBowRotation = angle;
        }

        BowShaft.transform.localRotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, Vector3.forward);
        Vector3 tempPos = new Vector3(radiusBowRotate * Mathf.Cos(angle) + centre.transform.localPosition.x, radiusBowRotate * Mathf.Sin(angle) + centre.transform.localPosition.y, 0);
        BowShaft.transform.localPosition = tempPos;
        stickMan.headParent.transform.localRotation = Quaternion.AngleAxis(-angleBowRotation * Mathf.Rad2Deg, Vector3.forward);

        float angleNew = Mathf.Atan2(stickMan.armToBowParent.transform.position.y - armFollow.transform.position.y,
                        (stickMan.armToBowParent.transform.position - armFollow.transform.position).x);
		if(stickMan.dirFire == DirectionFire.Right)
			stickMan.armToBowParent.transform.rotation = Quaternion.AngleAxis((angleNew + Mathf.PI)*Mathf.Rad2Deg, Vector3.forward);
		else
		{
			stickMan.armToBowParent.transform.rotation = Quaternion.AngleAxis(angleNew*Mathf.Rad2Deg, Vector3.forward);
		}
        CaculateArmToLineBow();

    }

    /// <summary>
    /// Launches the loaded arrows when the drag is longer than 0.2: it works out the angle and
    /// force the same way as the draw, sets each arrow's speeds, starts it, and hands off to a
    /// coroutine that re-arms later. Shorter drags only set isInitial and keep the arrow loaded.
    /// </summary>
    public void FireArrow(Vector3 diff, bool isAuto)
    {
        if (diff.magnitude > 0.2f)
        {
            drawingBow = false;
            // Fire sound goes to stickMan.audioSource, while the draw sound goes to the
            // AudioSource component fetched from stickMan.
            SoundAndAudioManager.instance.SetAudioHuman(stickMan.audioSource, SoundAndAudioManager.instance.fire);

            // Extras are moved from the main arrow to BowShaft so they no longer follow the main
            // arrow's transform once it flies.
            if(isTrippleArrowTogether || isTrippleArrowDiscrete)
            {
                currentArrow1.transform.parent = BowShaft.transform;
                currentArrow2.transform.parent = BowShaft.transform;
            }
            else if(isDoubleArrowTogether || isDoubleArrowDiscrete)
            {
                currentArrow1.transform.parent = BowShaft.transform;
            }

            float angle = Mathf.Atan2(diff.y, diff.x);
            if (stickMan.dirFire == DirectionFire.Right && !isAuto)
                angle = GamePlayProcess.CaculateAngle(angle);
            if(isAuto)
            {
                if (angle < -maxAngle*Mathf.Deg2Rad)
                    angle += Mathf.PI;
                else if(angle > maxAngle*Mathf.Deg2Rad)
                    angle -= Mathf.PI;
                    
            }

            if (angle > maxAngle/Mathf.Rad2Deg)
            {
                angle = maxAngle/180*Mathf.PI;
            }
            else if (angle < -maxAngle/Mathf.Rad2Deg)
            {
                angle = -maxAngle/Mathf.Rad2Deg;
            }

            float force = 0;
            // Example: with maxForce 3, a drag of 4.2 gives force 3 and a drag of 1.5 gives force
            // 1.5.
            if (diff.magnitude > maxForce)
            {
                force = maxForce;
            }
            else
            {
                force = diff.magnitude;
            }

			// Horizontal speed is ±force×ratioPerForce by facing, and vertical speed is
			// -tan(angle) times that magnitude: force 2, ratioPerForce 5 and angle 0.3 give 10 and
			// about -3.09.
			if(stickMan.dirFire == DirectionFire.Right)
			{
				currentArrow.GetComponent<Arrow>().horizontalSpeed = force * ratioPerForce;
                currentArrow.GetComponent<Arrow>().verticalSpeed = -Mathf.Tan(angle) * force * ratioPerForce;
			}
            else
            {
                currentArrow.GetComponent<Arrow>().horizontalSpeed = -force * ratioPerForce;
                currentArrow.GetComponent<Arrow>().verticalSpeed = -Mathf.Tan(angle) * force * ratioPerForce;
            }

            currentArrow.GetComponent<Arrow>().OnStart(damage, timeDie, timeFreeze, damageFreeze);

            // Shot counter in PlayerPrefs: each mode ends up adding the total arrow count, 1 here
            // plus 2 more for triple-together, 1 more for double-together, or 1 per extra inside
            // the discrete coroutines.
            if(stickMan.isPlayer)
            {
                PlayerPrefs.SetInt("ArrowShootedCount", PlayerPrefs.GetInt("ArrowShootedCount") + 1);
                JalvenorCoiLamCCGiKoBiet.instance.OnFireArrow(1);
            }   

            if(isTrippleArrowTogether)
            {
                if(stickMan.isPlayer)
                {
                    PlayerPrefs.SetInt("ArrowShootedCount", PlayerPrefs.GetInt("ArrowShootedCount") + 2);
                    JalvenorCoiLamCCGiKoBiet.instance.OnFireArrow(2);
                }
                
                // Triple-together spread: the first extra gets diffAngleToTrippleArrow added to
                // its vertical speed and the second gets it subtracted, with the same horizontal
                // speed.
                if (stickMan.dirFire == DirectionFire.Right)
                {
                    currentArrow1.GetComponent<Arrow>().horizontalSpeed = force * ratioPerForce;
                    currentArrow1.GetComponent<Arrow>().verticalSpeed = -Mathf.Tan(angle) * force * ratioPerForce + diffAngleToTrippleArrow;

                    currentArrow2.GetComponent<Arrow>().horizontalSpeed = force * ratioPerForce;
                    currentArrow2.GetComponent<Arrow>().verticalSpeed = -Mathf.Tan(angle) * force * ratioPerForce - diffAngleToTrippleArrow;
                }
                else
                {
                    currentArrow1.GetComponent<Arrow>().horizontalSpeed = -force * ratioPerForce;
                    currentArrow1.GetComponent<Arrow>().verticalSpeed = -Mathf.Tan(angle) * force * ratioPerForce + diffAngleToTrippleArrow;

                    currentArrow2.GetComponent<Arrow>().horizontalSpeed = -force * ratioPerForce;
                    currentArrow2.GetComponent<Arrow>().verticalSpeed = -Mathf.Tan(angle) * force * ratioPerForce - diffAngleToTrippleArrow;
                }

                currentArrow1.GetComponent<Arrow>().OnStart(damage, timeDie, timeFreeze, damageFreeze);
                currentArrow2.GetComponent<Arrow>().OnStart(damage, timeDie, timeFreeze, damageFreeze);

                // All three arrows are already started, so only the 0.1-second reset coroutine is
                // needed.
                fireArrowDicrete = StartCoroutine(FireArrow());
            }
            else if(isTrippleArrowDiscrete)
            {
                // Main arrow has just been started; the coroutine fires the two extras later with
                // the same angle and force.
                fireArrowDicrete = StartCoroutine(FireTrippleArrowDiscrete(angle, force));
            }
            else if(isDoubleArrowTogether)
            {
                if (stickMan.isPlayer)
                {
                    PlayerPrefs.SetInt("ArrowShootedCount", PlayerPrefs.GetInt("ArrowShootedCount") + 1);
                    JalvenorCoiLamCCGiKoBiet.instance.OnFireArrow(1);
                }
                
                // Double-together extra gets 1.5 times the spread subtracted from its vertical
                // speed, matching its placement below the main arrow.
                if (stickMan.dirFire == DirectionFire.Right)
                {
                    currentArrow1.GetComponent<Arrow>().horizontalSpeed = force * ratioPerForce;
                    currentArrow1.GetComponent<Arrow>().verticalSpeed = -Mathf.Tan(angle) * force * ratioPerForce - diffAngleToTrippleArrow * 1.5f;
                }
                else
                {
                    currentArrow1.GetComponent<Arrow>().horizontalSpeed = -force * ratioPerForce;
                    currentArrow1.GetComponent<Arrow>().verticalSpeed = -Mathf.Tan(angle) * force * ratioPerForce - diffAngleToTrippleArrow * 1.5f;
                }

                currentArrow1.GetComponent<Arrow>().OnStart(damage, timeDie, timeFreeze, damageFreeze);

                fireArrowDicrete = StartCoroutine(FireArrow());
            }
            else if(isDoubleArrowDiscrete)
            {
                fireArrowDicrete = StartCoroutine(FireDoubleArrowDiscrete(angle, force));
            }
            else
            {
                fireArrowDicrete = StartCoroutine(FireArrow());
            }

            // Blocks further shots until a firing coroutine sets canFire back to true.
            stickMan.canFire = false;

            // Removes the trajectory dots drawn while aiming.
            ClearHintFire();
        }
        else
        {
            // A drag too short to shoot is treated as a fresh start, so the next SetBeginFire
            // stores a zero startPos.
            isInitial = true;
        }

        

        RenderBowString();
        // Reset on every call, fired or not, so the next draw plays its sound again.
        countKeoCung = 0;
    }

    /// <summary>
    /// Scales damage by 30% per upgrade level of the current bow: base 10 at level 2 gives 10 +
    /// 0.3×2×10 = 16. Each call applies this again to the already raised value.
    /// </summary>
    public void OnStart()
    {
        if(UpgradeManager.instance.bowLevel[GameController.instance.currentBow] > 0)
        {
            damage += 0.3f * UpgradeManager.instance.bowLevel[GameController.instance.currentBow] * damage;
        }
        isInitial = true;
        // Swing radius is read along x only, from the scene placement, before BeginBowDraw needs
        // it for the rest pose.
        radiusBowRotate = BowShaft.transform.localPosition.x - centre.transform.localPosition.x;

        BeginBowDraw(false);
    }

    /// <summary>
    /// Same start-up as OnStart but the given damage is used as is, with no upgrade scaling.
    /// </summary>
    public void OnStart(float damage)
    {
        this.damage = damage;
        isInitial = true;
        radiusBowRotate = BowShaft.transform.localPosition.x - centre.transform.localPosition.x;

        BeginBowDraw(false);
    }

    public void ClearHintFire()
    {
        // Walks the pool's children and recycles every copy tagged "HintFire", leaving other
        // pooled objects in place.
        foreach(Transform child in Manager.instance.poolTF)
        {
            if(child.CompareTag("HintFire"))
            {
                child.gameObject.Recycle();
            }
        }
    }
    

    /// <summary>
    /// Creates the extra arrows for the active volley flag as children of currentArrow with
    /// identity local rotation and unit scale, copies the owner's ID and side onto them, then
    /// applies at most one item effect to every arrow that exists.
    /// </summary>
    public void AddItemToArrow(bool isDrawlingBow)
    {
        // Triple-together places the extras one offset above and one below the main arrow, in the
        // main arrow's local space.
        if(isTrippleArrowTogether)
        {
            currentArrow1 = Arrow.Spawn();
            currentArrow1.GetComponent<Arrow>().OnPreStart(stickMan.ID);
            currentArrow2 = Arrow.Spawn();
            currentArrow2.GetComponent<Arrow>().OnPreStart(stickMan.ID);
            currentArrow1.transform.parent = currentArrow.transform;
            currentArrow2.transform.parent = currentArrow.transform;   
            currentArrow1.transform.localPosition = new Vector3(0, diffYToTrippleArrow, 0);
            currentArrow2.transform.localPosition = new Vector3(0, -diffYToTrippleArrow, 0);
            currentArrow1.transform.localRotation = Quaternion.Euler(Vector3.zero);
            currentArrow2.transform.localRotation = Quaternion.Euler(Vector3.zero);
            currentArrow1.transform.localScale = Vector3.one;
            currentArrow2.transform.localScale = Vector3.one;
            currentArrow1.GetComponent<Arrow>().ID = stickMan.ID;
            currentArrow2.GetComponent<Arrow>().ID = stickMan.ID;
            if (!stickMan.isPlayer)
            {
                currentArrow1.GetComponent<Arrow>().ownArrow = OwnArrow.Enemy;
                currentArrow2.GetComponent<Arrow>().ownArrow = OwnArrow.Enemy;
            }
            else
            {
                currentArrow1.GetComponent<Arrow>().ownArrow = OwnArrow.Player;
                currentArrow2.GetComponent<Arrow>().ownArrow = OwnArrow.Player;
            }
        }
        else if(isTrippleArrowDiscrete)
        {
            // Discrete layouts stack the extras exactly on the main arrow, because they are fired
            // later along the same path.
            currentArrow1 = Arrow.Spawn();
            currentArrow1.GetComponent<Arrow>().OnPreStart(stickMan.ID);
            currentArrow2 = Arrow.Spawn();
            currentArrow2.GetComponent<Arrow>().OnPreStart(stickMan.ID);
            currentArrow1.transform.parent = currentArrow.transform;
            currentArrow2.transform.parent = currentArrow.transform;   
            currentArrow1.transform.localPosition = Vector3.zero;
            currentArrow2.transform.localPosition = Vector3.zero;
            currentArrow1.transform.localRotation = Quaternion.Euler(Vector3.zero);
            currentArrow2.transform.localRotation = Quaternion.Euler(Vector3.zero);
            currentArrow1.transform.localScale = Vector3.one;
            currentArrow2.transform.localScale = Vector3.one;
            currentArrow1.GetComponent<Arrow>().ID = stickMan.ID;
            currentArrow2.GetComponent<Arrow>().ID = stickMan.ID;
            if (!stickMan.isPlayer)
            {
                currentArrow1.GetComponent<Arrow>().ownArrow = OwnArrow.Enemy;
                currentArrow2.GetComponent<Arrow>().ownArrow = OwnArrow.Enemy;
            }
            else
            {
                currentArrow1.GetComponent<Arrow>().ownArrow = OwnArrow.Player;
                currentArrow2.GetComponent<Arrow>().ownArrow = OwnArrow.Player;
            }
        }
        else if(isDoubleArrowTogether)
        {
            // Double-together raises the main arrow by half the offset and puts the extra a full
            // offset below it, so the pair sits around the original nock line.
            currentArrow.transform.localPosition = new Vector3(currentArrow.transform.localPosition.x, diffYToTrippleArrow/2, 0);
            currentArrow1 = Arrow.Spawn();
            currentArrow1.GetComponent<Arrow>().OnPreStart(stickMan.ID);
            currentArrow1.transform.parent = currentArrow.transform;
            currentArrow1.transform.localPosition = new Vector3(0, -diffYToTrippleArrow, 0);
            currentArrow1.transform.localRotation = Quaternion.Euler(Vector3.zero);
            currentArrow1.transform.localScale = Vector3.one;
            currentArrow1.GetComponent<Arrow>().ID = stickMan.ID;
            if (!stickMan.isPlayer)
            {
                currentArrow1.GetComponent<Arrow>().ownArrow = OwnArrow.Enemy;
            }
            else
            {
                currentArrow1.GetComponent<Arrow>().ownArrow = OwnArrow.Player;
            }
        }
        else if(isDoubleArrowDiscrete)
        {
            currentArrow1 = Arrow.Spawn();
            currentArrow1.GetComponent<Arrow>().OnPreStart(stickMan.ID);
            currentArrow1.transform.parent = currentArrow.transform;
            currentArrow1.transform.localPosition = Vector3.zero;
            currentArrow1.transform.localRotation = Quaternion.Euler(Vector3.zero);
            currentArrow1.transform.localScale = Vector3.one;
            currentArrow1.GetComponent<Arrow>().ID = stickMan.ID;
            if (!stickMan.isPlayer)
            {
                currentArrow1.GetComponent<Arrow>().ownArrow = OwnArrow.Enemy;
            }
            else
            {
                currentArrow1.GetComponent<Arrow>().ownArrow = OwnArrow.Player;
            }
        }

        // Checking for null lets the same item code serve the single, double and triple layouts.
        if(isFireArrow)
        {
            if(currentArrow1 != null)
            {
                currentArrow1.GetComponent<Arrow>().isFireArrow = true;
                currentArrow1.GetComponent<Arrow>().OnAddItem();
            }
            if(currentArrow2 != null)
            {
                currentArrow2.GetComponent<Arrow>().isFireArrow = true;
                currentArrow2.GetComponent<Arrow>().OnAddItem();
            }
            currentArrow.GetComponent<Arrow>().isFireArrow = true;
            currentArrow.GetComponent<Arrow>().OnAddItem();
        }
        else if(isIceArrow)
        {
            if(currentArrow1 != null)
            {
                currentArrow1.GetComponent<Arrow>().isIceArrow = true;
                currentArrow1.GetComponent<Arrow>().OnAddItem();
            }
            if(currentArrow2 != null)
            {
                currentArrow2.GetComponent<Arrow>().isIceArrow = true;
                currentArrow2.GetComponent<Arrow>().OnAddItem();
            }
            currentArrow.GetComponent<Arrow>().isIceArrow = true;
            currentArrow.GetComponent<Arrow>().OnAddItem();
        }
        else if(isBombArrow)
        {
            if(currentArrow1 != null)
            {
                currentArrow1.GetComponent<Arrow>().isBombArrow = true;
                currentArrow1.GetComponent<Arrow>().OnAddItem();
            }
            if(currentArrow2 != null)
            {
                currentArrow2.GetComponent<Arrow>().isBombArrow = true;
                currentArrow2.GetComponent<Arrow>().OnAddItem();
            }
            currentArrow.GetComponent<Arrow>().isBombArrow = true;
            currentArrow.GetComponent<Arrow>().OnAddItem();
        }
    }

    /// <summary>
    /// Solves a two-segment arm from the lower joint to the hand point on the string, each segment
    /// of length stickMan.r0, by intersecting two circles of that radius; the bool picks one of the
    /// two crossing points by facing. It then places the elbow there and turns both segments toward
    /// their far ends.
    /// </summary>
    public void CaculateArmToLineBow()
    {
        float x1 = stickMan.armToLineBowLowerParent.transform.position.x;
        float y1 = stickMan.armToLineBowLowerParent.transform.position.y;

        float x2, y2;
        // Pulled string: the hand target uses the same point as the string's middle in
        // RenderBowString, lowered by 0.2; slack string: the midpoint between the anchors.
        if(diffToLineBow.magnitude != 0)
        {
            x2 = (MinDrawAnchor.transform.position + diffToLineBow * (1 + 1.25f/(diffToLineBow.magnitude) * Arrow.transform.localScale.x)).x;
            y2 = (MinDrawAnchor.transform.position + diffToLineBow * (1 + 1.25f/(diffToLineBow.magnitude) * Arrow.transform.localScale.x)).y - 0.2f; 
        }
        else
        {
            x2 = ((TopAnchor.transform.position + BottomAnchor.transform.position)/2).x;
            y2 = ((TopAnchor.transform.position + BottomAnchor.transform.position)/2).y; 
        }

        Vector2 intersectionPoint = new Vector2();
        float angle1 = 0;
        float angle2 = 0;

        // Facing left adds π to both segment angles so the mirrored arm segments still point along
        // their lines.
        if(stickMan.dirFire == DirectionFire.Right)
        {
            intersectionPoint = GamePlayProcess.FindCircleIntersection(x1, y1, stickMan.r0, x2, y2, stickMan.r0, true);
            angle1 = Mathf.Atan2(intersectionPoint.y - y1, intersectionPoint.x - x1);
            angle2 = Mathf.Atan2(y2 - intersectionPoint.y, x2 - intersectionPoint.x);
        }
        else
        {
            intersectionPoint = GamePlayProcess.FindCircleIntersection(x1, y1, stickMan.r0, x2, y2, stickMan.r0, false);
            angle1 = Mathf.Atan2(intersectionPoint.y - y1, intersectionPoint.x - x1) + Mathf.PI;
            angle2 = Mathf.Atan2(y2 - intersectionPoint.y, x2 - intersectionPoint.x) + Mathf.PI;
        }

        
        
        // Upper segment starts at the elbow and points toward the hand; the lower segment points
        // from its joint toward the elbow.
        stickMan.armToLineBowUpperParent.transform.position = intersectionPoint;
		stickMan.armToLineBowUpperParent.transform.rotation = Quaternion.AngleAxis(angle2*Mathf.Rad2Deg, Vector3.forward);
        stickMan.armToLineBowLowerParent.transform.rotation = Quaternion.AngleAxis(angle1*Mathf.Rad2Deg, Vector3.forward);
    }

    /// <summary>
    /// Shows the player's predicted flight path as dots, using the same speeds FireArrow would give
    /// and a step-by-step gravity model. Old dots are cleared first, and extra paths are added for
    /// the "together" volleys.
    /// </summary>
    public void CaculateHintFire(Vector3 diff, float angle)
    {
        int frame = range;
        int frameCD = range;
        // With isSpawnSuperHintFire at 0 the loop runs i = 1, 3, …, 59, giving 30 dots; otherwise
        // both the step and the limit come from range, so range 4 gives i = 1, 5, 9, 13, 17, five
        // dots.
        if(GameController.instance.isSpawnSuperHintFire == 0)
        {
            frameCD = 12;
            frame = 2;
        }
        // Khởi tạo danh sách các vị trí tia được dự đoán
        List<Vector3> hintList = new List<Vector3>();
        List<Vector3> hintListTrippleArrow = new List<Vector3>();
        List<Vector3> hintListTrippleArrow2 = new List<Vector3>();


        // Tính toán lực (force) của BowShaft
        float force;
        // Force is capped exactly as in FireArrow, so the preview matches the real shot.
        if (diff.magnitude > maxForce)
        {
            force = maxForce;
        }
        else
        {
            force = diff.magnitude;
        }

        ClearHintFire();
        
            Vector3 newVelocity = Vector3.zero;
            Vector3 newVelocity1 = Vector3.zero;
            Vector3 newVelocity2 = Vector3.zero;
            // Tính toán vector vận tốc theo hướng của BowShaft và lực của nó

            // Tính toán gia tốc do trọng lực
            float gravity = Arrow.GetComponent<Arrow>().gravity;

            // Position after i fixed steps is the start plus i×v×dt, minus gravity times
            // (0+1+…+(i-1)) = (i-1)i/2 steps of dt²: with vy 5, g 10, dt 0.02 and i 3, y rises 0.3
            // - 0.012 = 0.288.
            for (int i = 1; i < frameCD*5; i+=frame) // Dự đoán cho một số khung hình nhất định
            {
                // Tính toán vị trí dự đoán của BowShaft cho mỗi khung hình
                if (stickMan.dirFire == DirectionFire.Right)
                {
                    newVelocity = new Vector3(force*ratioPerForce, -Mathf.Tan(angle) * force * ratioPerForce);
                    hintList.Add(new Vector3(armFollow.transform.position.x + i * (newVelocity.x * 1) * Time.fixedDeltaTime,
                       armFollow.transform.position.y + i * (newVelocity.y * 1) * Time.fixedDeltaTime - ((i - 1) / 2f) * gravity * i * Time.fixedDeltaTime * Time.fixedDeltaTime));
                }
                else
                {
                    newVelocity = new Vector3(-force*ratioPerForce, -Mathf.Tan(angle) * force * ratioPerForce);
                    hintList.Add(new Vector3(armFollow.transform.position.x + i * (newVelocity.x * 1) * Time.fixedDeltaTime,
                        armFollow.transform.position.y + i * (newVelocity.y * 1) * Time.fixedDeltaTime - ((i - 1) / 2f) * gravity * i * Time.fixedDeltaTime * Time.fixedDeltaTime));
                }

                // Extras are made visible here because the preview can run before the draw has
                // shown them.
                if (isTrippleArrowTogether)
                {
                    currentArrow1.SetActive(true);
                    currentArrow2.SetActive(true);
                    if (stickMan.dirFire == DirectionFire.Right)
                    {
                        newVelocity1 = new Vector3(force * ratioPerForce, -Mathf.Tan(angle) * force * ratioPerForce + diffAngleToTrippleArrow);
                        hintListTrippleArrow.Add(new Vector3(armFollow.transform.position.x + i * (newVelocity1.x) * Time.fixedDeltaTime,
                        armFollow.transform.position.y + i * newVelocity1.y * Time.fixedDeltaTime - (((i - 1) / 2f) * gravity * i * Time.fixedDeltaTime * Time.fixedDeltaTime)));

                        newVelocity2 = new Vector3(force * ratioPerForce, -Mathf.Tan(angle) * force * ratioPerForce - diffAngleToTrippleArrow);
                        hintListTrippleArrow2.Add(new Vector3(armFollow.transform.position.x + i * (newVelocity2.x) * Time.fixedDeltaTime,
                        armFollow.transform.position.y + i * newVelocity2.y * Time.fixedDeltaTime - (((i - 1) / 2f) * gravity * i * Time.fixedDeltaTime * Time.fixedDeltaTime)));
                    }
                    else
                    {
                        newVelocity1 = new Vector3(-force * ratioPerForce, -Mathf.Tan(angle) * force * ratioPerForce + diffAngleToTrippleArrow);
                        hintListTrippleArrow.Add(new Vector3(armFollow.transform.position.x + i * (newVelocity1.x) * Time.fixedDeltaTime,
                        armFollow.transform.position.y + i * newVelocity1.y * Time.fixedDeltaTime - (((i - 1) / 2f) * gravity * i * Time.fixedDeltaTime * Time.fixedDeltaTime)));

                        newVelocity2 = new Vector3(-force * ratioPerForce, -Mathf.Tan(angle) * force * ratioPerForce - diffAngleToTrippleArrow);
                        hintListTrippleArrow2.Add(new Vector3(armFollow.transform.position.x + i * (newVelocity2.x) * Time.fixedDeltaTime,
                        armFollow.transform.position.y + i * newVelocity2.y * Time.fixedDeltaTime - (((i - 1) / 2f) * gravity * i * Time.fixedDeltaTime * Time.fixedDeltaTime)));
                    }
                }
                else if(isDoubleArrowTogether)
                {
                    currentArrow1.SetActive(true);
                    if (stickMan.dirFire == DirectionFire.Right)
                    {
                        newVelocity2 = new Vector3(force * ratioPerForce, -Mathf.Tan(angle) * force * ratioPerForce - diffAngleToTrippleArrow*1.5f);
                        hintListTrippleArrow.Add(new Vector3(armFollow.transform.position.x + i * (newVelocity2.x) * Time.fixedDeltaTime,
                        armFollow.transform.position.y + i * newVelocity2.y * Time.fixedDeltaTime - (((i - 1) / 2f) * gravity * i * Time.fixedDeltaTime * Time.fixedDeltaTime)));
                    }
                    else{
                        newVelocity2 = new Vector3(-force * ratioPerForce, -Mathf.Tan(angle) * force * ratioPerForce - diffAngleToTrippleArrow*1.5f);
                        hintListTrippleArrow.Add(new Vector3(armFollow.transform.position.x + i * (newVelocity2.x) * Time.fixedDeltaTime,
                        armFollow.transform.position.y + i * newVelocity2.y * Time.fixedDeltaTime - (((i - 1) / 2f) * gravity * i * Time.fixedDeltaTime * Time.fixedDeltaTime)));
                    }
                }
            }

            // Hiển thị vị trí dự đoán của BowShaft trong list hintList
            for(int i = 0; i < hintList.Count; i++)
            {
                 // Every list gets one entry per loop pass, so the same index lines up the dots of
                 // all paths.
                 hintFire.Spawn(Manager.instance.poolTF, hintList[i], Quaternion.identity);
                 if(isTrippleArrowTogether)
                 {
                    hintFire.Spawn(Manager.instance.poolTF, hintListTrippleArrow[i], Quaternion.identity);
                    hintFire.Spawn(Manager.instance.poolTF, hintListTrippleArrow2[i], Quaternion.identity);
                 }
                 else if(isDoubleArrowTogether)
                 {
                    hintFire.Spawn(Manager.instance.poolTF, hintListTrippleArrow[i], Quaternion.identity);
                 }
            }
        
    }

    /// <summary>
    /// Drops the bow and any arrows still on it after 0.1 seconds: the bow body is simulated and
    /// pushed with the velocity of the first grandchild body under armToBowParent, and each arrow
    /// not yet flying is detached, made dynamic and pushed with ten times the velocity of the
    /// second child's first child.
    /// </summary>
    public IEnumerator ReleaseBow()
    {
        yield return new WaitForSeconds(0.1f);
        isRelease = true;

        drawingBow = false;
        // Body is simulated before the force is added so the push takes effect.
        rigid.simulated = true;
        rigid.AddForce(stickMan.armToBowParent.transform.GetChild(0).GetChild(0).GetComponent<Rigidbody2D>().velocity, ForceMode2D.Force);
        RenderBowString();

        // Arrows already in flight are left alone; only ones still held are freed.
        if (currentArrow != null && !currentArrow.GetComponent<Arrow>().isFly)
        {
            currentArrow.transform.parent = null;
            currentArrow.GetComponent<Rigidbody2D>().simulated = true;
            currentArrow.GetComponent<Arrow>().isFree = true;
            currentArrow.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            currentArrow.GetComponent<Rigidbody2D>().AddForce(stickMan.armToBowParent.transform.GetChild(1).GetChild(0).GetComponent<Rigidbody2D>().velocity * 10f, ForceMode2D.Force);
        }

        if (currentArrow1 != null && !currentArrow1.GetComponent<Arrow>().isFly)
        {
            currentArrow1.transform.parent = null;
            currentArrow1.GetComponent<Rigidbody2D>().simulated = true;
            currentArrow1.GetComponent<Arrow>().isFree = true;
            currentArrow1.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            currentArrow1.GetComponent<Rigidbody2D>().AddForce(stickMan.armToBowParent.transform.GetChild(1).GetChild(0).GetComponent<Rigidbody2D>().velocity * 10f, ForceMode2D.Force);
        }

        if (currentArrow2 != null && !currentArrow2.GetComponent<Arrow>().isFly)
        {
            currentArrow2.transform.parent = null;
            currentArrow2.GetComponent<Rigidbody2D>().simulated = true;
            currentArrow2.GetComponent<Arrow>().isFree = true;
            currentArrow2.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            currentArrow2.GetComponent<Rigidbody2D>().AddForce(stickMan.armToBowParent.transform.GetChild(1).GetChild(0).GetComponent<Rigidbody2D>().velocity * 10f, ForceMode2D.Force);
        }

    }

    /// <summary>
    /// Destroys any arrow not yet in flight; arrows already flying are left to finish.
    /// </summary>
    public void OnEndGame()
    {
        if (currentArrow != null && !currentArrow.GetComponent<Arrow>().isFly)
        {
            Destroy(currentArrow);
        }

        if (currentArrow1 != null && !currentArrow1.GetComponent<Arrow>().isFly)
        {
            Destroy(currentArrow1);
        }

        if (currentArrow2 != null && !currentArrow2.GetComponent<Arrow>().isFly)
        {
            Destroy(currentArrow2);
        }
    }

    /// <summary>
    /// Runs after FireArrow has launched the main arrow: the first extra is launched after 0.1
    /// seconds and the second after 0.2, both with the same angle and force and no spread, and the
    /// figure is re-armed at 0.3 seconds.
    /// </summary>
    public IEnumerator FireTrippleArrowDiscrete(float angle, float force)
    {
        // Main arrow is released from this script at once, since FireArrow has already started it.
        currentArrow = null;
        yield return new WaitForSeconds(0.1f);
        if(stickMan.isPlayer)
        {
            PlayerPrefs.SetInt("ArrowShootedCount", PlayerPrefs.GetInt("ArrowShootedCount") + 1);
            JalvenorCoiLamCCGiKoBiet.instance.OnFireArrow(1);
        }
        
        if (stickMan.dirFire == DirectionFire.Right)
        {
            currentArrow1.GetComponent<Arrow>().horizontalSpeed = force * ratioPerForce;
            currentArrow1.GetComponent<Arrow>().verticalSpeed = -Mathf.Tan(angle) * force * ratioPerForce;
        }
        else
        {
            currentArrow1.GetComponent<Arrow>().horizontalSpeed = -force * ratioPerForce;
            currentArrow1.GetComponent<Arrow>().verticalSpeed = -Mathf.Tan(angle) * force * ratioPerForce;
        }

        currentArrow1.GetComponent<Arrow>().OnStart(damage, timeDie, timeFreeze, damageFreeze);
        // Each reference is cleared right after its arrow is started, so OnEndGame and ReleaseBow
        // no longer treat it as held.
        currentArrow1 = null;

        yield return new WaitForSeconds(0.1f);
        if(stickMan.isPlayer)
        {
            PlayerPrefs.SetInt("ArrowShootedCount", PlayerPrefs.GetInt("ArrowShootedCount") + 1);
            JalvenorCoiLamCCGiKoBiet.instance.OnFireArrow(1);
        }
        
        if (stickMan.dirFire == DirectionFire.Right)
        {
            currentArrow2.GetComponent<Arrow>().horizontalSpeed = force * ratioPerForce;
            currentArrow2.GetComponent<Arrow>().verticalSpeed = -Mathf.Tan(angle) * force * ratioPerForce;
        }
        else
        {
            currentArrow2.GetComponent<Arrow>().horizontalSpeed = -force * ratioPerForce;
            currentArrow2.GetComponent<Arrow>().verticalSpeed = -Mathf.Tan(angle) * force * ratioPerForce;
        }

        currentArrow2.GetComponent<Arrow>().OnStart(damage, timeDie, timeFreeze, damageFreeze);
        currentArrow2 = null;

        yield return new WaitForSeconds(0.1f);

        // canFire comes back only after the last extra has gone, so no new shot overlaps the
        // volley.
        stickMan.canFire = true;
        stickMan.isClick = false;

        // Only a living player is re-armed here; other figures need BeginBowDraw called from
        // elsewhere.
        if (stickMan.isPlayer && !stickMan.isDie)
        {
            BeginBowDraw(false);

            stickMan.stickManAnimation.stateStickMan = StateStickMan.Idle;
            stickMan.stickManAnimation.OnIdle();
            isInitial = true;
        }

    }

    /// <summary>
    /// Launches the single extra 0.1 seconds after the main arrow with the same angle and force,
    /// then clears all references and re-arms 0.1 seconds later.
    /// </summary>
    public IEnumerator FireDoubleArrowDiscrete(float angle, float force)
    {
        yield return new WaitForSeconds(0.1f);
        if(stickMan.isPlayer)
        {
            PlayerPrefs.SetInt("ArrowShootedCount", PlayerPrefs.GetInt("ArrowShootedCount") + 1);
            JalvenorCoiLamCCGiKoBiet.instance.OnFireArrow(1);
        }
        
        if (stickMan.dirFire == DirectionFire.Right)
        {
            currentArrow1.GetComponent<Arrow>().horizontalSpeed = force * ratioPerForce;
            currentArrow1.GetComponent<Arrow>().verticalSpeed = -Mathf.Tan(angle) * force * ratioPerForce;
        }
        else
        {
            currentArrow1.GetComponent<Arrow>().horizontalSpeed = -force * ratioPerForce;
            currentArrow1.GetComponent<Arrow>().verticalSpeed = -Mathf.Tan(angle) * force * ratioPerForce;
        }

        currentArrow1.GetComponent<Arrow>().OnStart(damage, timeDie, timeFreeze, damageFreeze);

        yield return new WaitForSeconds(0.1f);
        stickMan.canFire = true;
        stickMan.isClick = false;
        currentArrow = null;
        currentArrow1 = null;
        currentArrow2 = null;

        if (stickMan.isPlayer && !stickMan.isDie)
        {
            BeginBowDraw(false);

            stickMan.stickManAnimation.stateStickMan = StateStickMan.Idle;
            stickMan.stickManAnimation.OnIdle();
            isInitial = true;
        }

    }

    /// <summary>
    /// Cooldown for volleys that are already fully launched: after 0.1 seconds it clears the arrow
    /// references, restores canFire and, for a living player, loads a new arrow.
    /// </summary>
    public IEnumerator FireArrow()
    {
        yield return new WaitForSeconds(0.1f);
        stickMan.canFire = true;
        stickMan.isClick = false;
        currentArrow = null;
        currentArrow1 = null;
        currentArrow2 = null;

        if (stickMan.isPlayer && !stickMan.isDie)
        {
            BeginBowDraw(false);

            stickMan.stickManAnimation.stateStickMan = StateStickMan.Idle;
            stickMan.stickManAnimation.OnIdle();
            isInitial = true;
        }

    }

    /// <summary>
    /// Fills angleAutoFire and forceAutoFire for a computer shot. With no player1 the shot is
    /// random; otherwise it picks a target point near player1, possibly offset, and inverts the
    /// arrow's flight model to get the speeds that reach it in n fixed steps.
    /// </summary>
    public void CaculateAngleAndForceToTarget(bool isShot)
    {
        int sign = 0;
        if(Manager.instance.player1 == null)
        {
            // Random shot: -55 to 30 degrees turned into radians, force 2 to 5 scaled by the
            // cosine of the angle and given a random sign; -30 degrees with force 4 gives 3.46 or
            // -3.46.
            angleAutoFire = Random.Range(-55f, 30f);
            angleAutoFire *= Mathf.Deg2Rad;
            forceAutoFire = Random.Range(2.0f, 5.0f);
            sign = Random.Range(0, 2);
            if(sign == 0)
            {
                forceAutoFire = -forceAutoFire*Mathf.Cos(angleAutoFire);
            }
            else
                forceAutoFire = forceAutoFire*Mathf.Cos(angleAutoFire);
            return;
        }

        // Target is player1's second body part moved 2 units down.
        Vector3 pos = Manager.instance.player1.bodyPart[1].transform.position;
        Vector3 posPlayerTemp = new Vector3(pos.x, pos.y - 2, 0);
        // Flight time in fixed steps is twice the whole-unit distance: 7.6 units gives 7 × 2 = 14
        // steps.
        int n = ((int) Vector3.Distance(posPlayerTemp, stickMan.armToBowParent.transform.position)) * 2;
        // On levels up to 5, once player1 has taken damage, the target is moved up or down by a
        // random gap, with a larger net shift for bigger volleys.
        if(GameController.instance.level <= 5 && Manager.instance.player1.curHp < Manager.instance.player1.hp)
        {
            float gap = 0;
            sign = Random.Range(0, 2);
            switch (sign)
            {
                // Upward net shifts: 3×gap (gap 7 to 8.5) for triple modes, 2×gap (6 to 8.5) for
                // double modes, and 1.5×gap (5 to 8.5) for single arrows.
                case 0:
                    if(isTrippleArrowDiscrete || isTrippleArrowTogether)
                    {
                        posPlayerTemp = new Vector3(posPlayerTemp.x, posPlayerTemp.y + gap*2, posPlayerTemp.z);
                        gap = Random.Range(7f, 8.5f);//7
                        posPlayerTemp = new Vector3(posPlayerTemp.x, posPlayerTemp.y + gap*3, posPlayerTemp.z);
                    }
                    else if(isDoubleArrowDiscrete || isDoubleArrowTogether)
                    {
                        posPlayerTemp = new Vector3(posPlayerTemp.x, posPlayerTemp.y + gap*1.75f, posPlayerTemp.z);
                        gap = Random.Range(6f, 8.5f);//6
                        posPlayerTemp = new Vector3(posPlayerTemp.x, posPlayerTemp.y + gap*2, posPlayerTemp.z);
                    }
                    else
                    {
                        gap = Random.Range(5.0f, 8.5f);//5
                        posPlayerTemp = new Vector3(posPlayerTemp.x, posPlayerTemp.y + gap*1.5f, posPlayerTemp.z);
                    }
                    
                    break;

                // Downward net shifts: 2.5×gap (gap 6.5 to 8) for triple modes, 2×gap (6 to 8.5)
                // for double modes, and 1×gap (5 to 8.5) for single arrows.
                case 1:
                    if(isTrippleArrowDiscrete || isTrippleArrowTogether)
                    {
                        posPlayerTemp = new Vector3(posPlayerTemp.x, posPlayerTemp.y - gap*1.5f, posPlayerTemp.z);
                        gap = Random.Range(6.5f, 8f);//6.5
                        posPlayerTemp = new Vector3(posPlayerTemp.x, posPlayerTemp.y - gap*2.5f, posPlayerTemp.z);
                    }
                    else if(isDoubleArrowDiscrete || isDoubleArrowTogether)
                    {
                        posPlayerTemp = new Vector3(posPlayerTemp.x, posPlayerTemp.y - gap*1.25f, posPlayerTemp.z);
                        gap = Random.Range(6f, 8.5f);//6
                        posPlayerTemp = new Vector3(posPlayerTemp.x, posPlayerTemp.y - gap*2, posPlayerTemp.z);
                    }
                    else
                    {
                        gap = Random.Range(5.0f, 8.5f);//5
                        posPlayerTemp = new Vector3(posPlayerTemp.x, posPlayerTemp.y - gap, posPlayerTemp.z);
                    }
                    
                    break;
            }

            float gravity = this.Arrow.GetComponent<Arrow>().gravity;

            // Inverts the preview formula over n steps: vx = dx/(n·dt) and vy = (dy +
            // (n-1)n·g·dt²/2)/(n·dt); with dt 0.02, n 14, dx 10, dy 0 and g 10 this gives vx ≈
            // 35.7 and vy ≈ 1.3.
            float velocityX = ((posPlayerTemp.x - stickMan.armToBowParent.transform.position.x) / (n*Time.fixedDeltaTime));
            float velocityY = ((posPlayerTemp.y - stickMan.armToBowParent.transform.position.y) + ((n - 1) * gravity * n*Time.fixedDeltaTime * Time.fixedDeltaTime / 2.0f)) / (n*Time.fixedDeltaTime);
            float angle = Mathf.Atan2(velocityY, velocityX);

            // Force is the horizontal speed divided by ratioPerForce, then multiplied by the
            // cosine of the launch angle; its absolute value is stored below.
            float velocity = velocityX / ratioPerForce;
            float velocity1 = velocity * Mathf.Cos(angle);

            // Angle is negated to match the -tan(angle) vertical speed used in FireArrow; with
            // control 0 it first passes through GamePlayProcess.CaculateAngle.
            if(GameController.instance.control == 0)
            {
                angleAutoFire = -GamePlayProcess.CaculateAngle(angle);
            } 
            else
            {
                angleAutoFire = -angle;
            }	
            forceAutoFire = Mathf.Abs(velocity1);
        }
        else
        {
            // When isShot is false the target point is used without any random shift.
            if(isShot)
            {
                // Chance grows by 8% per level from 0.09 and is kept between 0.1 and 0.7: level 1
                // gives 0.097, raised to 0.1, level 10 gives about 0.194, and from about level 33
                // on it stays at 0.7.
                float percentShootSuccess = Mathf.Clamp(0.09f*Mathf.Pow(1.08f, GameController.instance.level), 0.1f, 0.7f);
                float temp = Random.Range(0.0f, 1.0f);
                // Within that chance the target moves either 5 to 7 units right or 7.5 to 9 units
                // up; outside it the shot is random and the method returns early.
                if(temp < percentShootSuccess)
                {
                    int sign1 = Random.Range(0,2);
                    float gap = Random.Range(5.0f, 7.0f);
                    float gap2 = Random.Range(7.5f, 9.0f);
                    switch (sign1)
                    {
                        case 0:
                            posPlayerTemp = new Vector3(posPlayerTemp.x + gap, posPlayerTemp.y, posPlayerTemp.z);
                            break;

                        case 1:
                            posPlayerTemp = new Vector3(posPlayerTemp.x, posPlayerTemp.y + gap2, posPlayerTemp.z);
                            break;
                    }
                }
                else
                {
                    angleAutoFire = Random.Range(-55f, 30f);
                    angleAutoFire *= Mathf.Deg2Rad;
                    forceAutoFire = Random.Range(2.0f, 5.0f);
                    // Unlike the no-player case, this random force is kept positive.
                    forceAutoFire = Mathf.Abs(forceAutoFire*Mathf.Cos(angleAutoFire));
                    return;
                }
            }

            // Same inverse calculation as the easy-level branch, applied to the possibly shifted
            // target.
            float gravity = this.Arrow.GetComponent<Arrow>().gravity;

            float velocityX = ((posPlayerTemp.x - stickMan.armToBowParent.transform.position.x) / (n*Time.fixedDeltaTime));
            float velocityY = ((posPlayerTemp.y - stickMan.armToBowParent.transform.position.y) + ((n - 1) * gravity * n*Time.fixedDeltaTime * Time.fixedDeltaTime / 2.0f)) / (n*Time.fixedDeltaTime);
            float angle = Mathf.Atan2(velocityY, velocityX);

            float velocity = velocityX / ratioPerForce;
            float velocity1 = velocity * Mathf.Cos(angle);

            if(GameController.instance.control == 0)
            {
                angleAutoFire = -GamePlayProcess.CaculateAngle(angle);
            } 
            else
            {
                angleAutoFire = -angle;
            }	
            forceAutoFire = Mathf.Abs(velocity1);
        }
        
    }
}
