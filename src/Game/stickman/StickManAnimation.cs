/*
 * Animates a stick figure's idle pose. While idle it bobs the torso between its start height and
 * 0.2 below it, passes a changing angle to the bow, and re-solves both legs so the knees stay
 * joined. Each knee is placed at an intersection of two circles of radius r0, one around the upper
 * leg joint and one around the lower leg joint. Update does nothing unless the state is Idle and
 * the owning StickMan is alive and not frozen. OnIdle enters that state and seeds its values.
 */
using DG.Tweening;
using UnityEngine;

public class StickManAnimation : MonoBehaviour {
    public StateStickMan stateStickMan;
    private StickMan stickMan;
    public Transform torso;
    public Transform L_LegLower;
    public Transform L_LegUpper;
    public Transform R_LegLower;
    public Transform R_LegUpper;

	private float r0;
    private Vector3 startPosTorso;

    private float curAngle;
    private float curPos;

    [SerializeField]
    private float speed;
    [SerializeField]
    private float speedAngle;
    private float dir;

    private void Start() 
    {
        stickMan = GetComponent<StickMan>();
        startPosTorso = torso.localPosition;
        // Fixed leg-segment length, used as both circle radii.
        r0 = 1.27f;
    }

    public void OnStart()
	{
		OnIdle();
    }

    private void Update() 
    {
        if (stickMan.isDie || stickMan.isFreeze)
        {
            return;
        }

        if (stateStickMan == StateStickMan.Shooting)
        {
            return;
        }
        if (stateStickMan == StateStickMan.Idle)
        {
            // dir is -1 after OnIdle, so the torso first sinks while curAngle rises, and the two
            // reverse together. With speed 1 and a 0.02 s frame the torso moves 0.02 per frame, so
            // it takes 10 frames to cover 0.2.
            curPos += Time.smoothDeltaTime * speed * dir;
            curAngle += Time.smoothDeltaTime * speedAngle * (-dir);
            // Clamping to the bound before flipping keeps the torso within [start − 0.2, start].
            // curAngle is not clamped and simply follows each reversal.
            if (curPos < startPosTorso.y - 0.2f)
            {
                dir = -dir;
                curPos = startPosTorso.y - 0.2f;
            }
            else if (curPos > startPosTorso.y)
            {
                dir = -dir;
                curPos = startPosTorso.y;
            }

            torso.localPosition = new Vector3(startPosTorso.x, curPos, 0);
            stickMan.bow.OnStickManIdle(curAngle);
            CaculateLLeg();
            CaculateRLeg();
        }
    }

    public void OnIdle()
    {
        stateStickMan = StateStickMan.Idle;
        curAngle = 0.9599311f;
        curPos = torso.localPosition.y;
        dir = -1;
    }

    /// <summary>
    /// Returns the torso to its start height and re-solves the legs. It does not change
    /// stateStickMan.
    /// </summary>
    public void OnShooting() 
    {
        torso.localPosition = startPosTorso;
        CaculateLLeg();
        CaculateRLeg();
    }

    /// <summary>
    /// The world positions of the upper and lower leg bones are the circle centres, and their
    /// intersection is the knee. The bool picks one of the two intersections and is flipped with
    /// dirFire, so the knee bends the same way relative to the facing. Adding 90° points the upper
    /// bone's local −Y at the knee, and subtracting 90° points the lower bone's local +Y at the
    /// knee.
    /// </summary>
    public void CaculateLLeg()
    {
        float x1 = L_LegUpper.position.x;
        float y1 = L_LegUpper.position.y;
        float x2 = L_LegLower.position.x;
        float y2 = L_LegLower.position.y;
        Vector2 globalIntersectPoint = new Vector2();
        float fromFootToY, fromKneeToY;
        if(stickMan.dirFire == DirectionFire.Right)
        {
            globalIntersectPoint = GamePlayProcess.FindCircleIntersection(x1, y1,r0,x2,y2,r0, false);
            fromKneeToY = Mathf.Atan2((globalIntersectPoint.y - y1), (globalIntersectPoint.x - x1)) + Mathf.PI / 2;
            fromFootToY = Mathf.Atan2((globalIntersectPoint.y - y2), (globalIntersectPoint.x - x2)) - Mathf.PI / 2;
        }
        else
        {
            globalIntersectPoint = GamePlayProcess.FindCircleIntersection(x1, y1, r0, x2, y2, r0, true);
            fromKneeToY = Mathf.Atan2((globalIntersectPoint.y - y1), (globalIntersectPoint.x - x1)) + Mathf.PI / 2;
            fromFootToY = Mathf.Atan2((globalIntersectPoint.y - y2), (globalIntersectPoint.x - x2)) - Mathf.PI / 2;
        }

        L_LegUpper.transform.rotation = Quaternion.AngleAxis(fromKneeToY * Mathf.Rad2Deg, Vector3.forward);
        L_LegLower.transform.rotation = Quaternion.AngleAxis(fromFootToY * Mathf.Rad2Deg, Vector3.forward);
    }

    /// <summary>
    /// Same knee solve as CaculateLLeg, applied to the right leg.
    /// </summary>
    public void CaculateRLeg()
    {
        float x1 = R_LegUpper.position.x;
        float y1 = R_LegUpper.position.y;
        float x2 = R_LegLower.position.x;
        float y2 = R_LegLower.position.y;
        Vector2 globalIntersectPoint = new Vector2();
        float fromFootToY, fromKneeToY;
        if (stickMan.dirFire == DirectionFire.Right)
        {
            globalIntersectPoint = GamePlayProcess.FindCircleIntersection(x1, y1, r0, x2, y2, r0, false);
            fromKneeToY = Mathf.Atan2((globalIntersectPoint.y - y1), (globalIntersectPoint.x - x1)) + Mathf.PI / 2;
            fromFootToY = Mathf.Atan2((globalIntersectPoint.y - y2), (globalIntersectPoint.x - x2)) - Mathf.PI / 2;
        }
        else
        {
            globalIntersectPoint = GamePlayProcess.FindCircleIntersection(x1, y1, r0, x2, y2, r0, true);
            fromKneeToY = Mathf.Atan2((globalIntersectPoint.y - y1), (globalIntersectPoint.x - x1)) + Mathf.PI / 2;
            fromFootToY = Mathf.Atan2((globalIntersectPoint.y - y2), (globalIntersectPoint.x - x2)) - Mathf.PI / 2;
        }

        R_LegUpper.transform.rotation = Quaternion.AngleAxis(fromKneeToY * Mathf.Rad2Deg, Vector3.forward);
        R_LegLower.transform.rotation = Quaternion.AngleAxis(fromFootToY * Mathf.Rad2Deg, Vector3.forward);
    }
}
