/*
 * Applies DOTween effects selected by inspector flags. OnEnable resets scale or local position for
 * the scale and ping-pong modes. Start launches an endless horizontal ping-pong, and public
 * methods run a pop-in that recycles the object, looping pulses, and a colour flash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TweenUI : MonoBehaviour {
    public bool isScale;
    public bool isScaleUpdate;
    public bool isMove;
    public bool isPingPongRotate;
    public bool isTweenAlpha;
    public bool isPingPongMove;
    public bool isLeft;

    [Header ("EffectTxt")]
    public float timeTweenY;
    public float timeEndTween;

    void OnEnable () {
        if (isScale) {
            transform.localScale = Vector3.zero;
        } else if (isPingPongMove) {
            transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Acts only when isScale is set: grows from the zero scale set in OnEnable while rising 0.5
    /// world units, then EndTween recycles the object after timeWait.
    /// </summary>
    public void OnStart (float timeWait) {
        if (isScale) {
            transform.DOScale (Vector3.one, timeTweenY).SetEase (Ease.Linear);
            transform.DOMoveY (transform.position.y + 0.5f, timeTweenY).SetEase (Ease.Linear);

            StartCoroutine (EndTween (timeWait));
        }
    }

    /// <summary>
    /// Pulses between scale 1 and 1.5 every 0.5 seconds without end, until OnEndScaleUpdate kills
    /// it and restores scale 1.
    /// </summary>
    public void OnStartScaleUpdate () {
        transform.localScale = Vector3.one;
        transform.DOScale (new Vector3 (1.5f, 1.5f, 1), 0.5f)
            .SetLoops (-1, LoopType.Yoyo)
            .SetEase (Ease.Linear);
    }

       public void OnStartScaleUpdateWatchAds () {
        transform.localScale = Vector3.one;
        transform.DOScale (new Vector3 (1.1f, 1.1f, 1), 0.5f)
            .SetLoops (-1, LoopType.Yoyo)
            .SetEase (Ease.Linear);
    }

    public void OnEndScaleUpdate () {
        transform.DOKill ();
        transform.localScale = Vector3.one;
    }

     public void OnEndScaleUpdateWatchAds () {
        transform.DOKill ();
        transform.localScale = Vector3.one;
    }

    // Start is called before the first frame update
    void Start () {
        // Moves from the local x reset in OnEnable to -10 or 5 over 2 seconds, then back, forever.
        if (isPingPongMove) {
            if (isLeft) {
                transform.DOLocalMoveX (-10, 2)
                    .SetLoops (-1, LoopType.Yoyo)
                    .SetEase (Ease.Linear);
            } else {
                transform.DOLocalMoveX (5, 2)
                    .SetLoops (-1, LoopType.Yoyo)
                    .SetEase (Ease.Linear);
            }
        }
    }

    public void OnStartTweenColor () {
        transform.GetComponent<Image> ().DOKill ();
        // Twelve 0.1 second yoyo loops give 1.2 seconds of six fades to alpha 0.3 and six returns;
        // the completion callback then forces white.
        transform.GetComponent<Image> ().DOColor (new Color (1, 1, 1, 0.3f), 0.1f)
            .SetLoops (12, LoopType.Yoyo)
            .SetEase (Ease.Linear)
            .OnComplete (OnCompleteTweenColor);
    }

    public void OnCompleteTweenColor () {
        transform.GetComponent<Image> ().color = Color.white;
    }

    public IEnumerator EndTween (float timeWait) {
        yield return new WaitForSeconds (timeWait);
        gameObject.Recycle ();
    }
}
