/*
 * Jitters this object's local position by random offsets within radius power around the position
 * captured in Start, until dur, cut each frame by deltaTime times slowDownAmount, runs out; then
 * it restores the start position and resets dur.
 */
using System;
using UnityEngine;

public class ShakeObj : MonoBehaviour
{
    public static ShakeObj instance;

    public Transform ObjTransform;

    public bool shouldShake;

    Vector3 startPos;

    public float power = 0.2f;
    public float dur = 1.0f;
    public float slowDownAmount = 1.0f;

    private float initalDur;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        ObjTransform = gameObject.transform;
        startPos = ObjTransform.localPosition;
        initalDur = dur;
    }

    private void Update()
    {
        if (shouldShake)
        {
            if (dur > 0)
            {
                ObjTransform.localPosition = startPos + UnityEngine.Random.insideUnitSphere * power;
                dur -= Time.deltaTime * slowDownAmount;
            }
            else
            {
                shouldShake = false;
                dur = initalDur;
                ObjTransform.localPosition = startPos;
            }
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            ActiveShake(.1f);
        }
    }

    public void ActiveShake(float duration)
    {
        // Setting initalDur too makes the reset after this shake keep the new duration; with
        // slowDownAmount 1, a duration of 0.1 shakes for about 0.1 seconds.
        dur = duration;
        initalDur = duration;
        shouldShake = true;
    }
}
