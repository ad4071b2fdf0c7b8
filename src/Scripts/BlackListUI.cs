/*
 * Drives the black-list and boss-defeat UI effects, using coroutine delays followed by short
 * DOTween animations. Callers start OnStartBlackList, SetBossDefeat or SetEndBossDefeat as
 * coroutines. Each one waits, tweens, and then calls a sound method from the tween's completion
 * callback. The component's own AudioSource plays only when GameController.instance.music equals
 * 1. The end-boss path goes one step further: after its sound it starts CompleteEndBossDefeat.
 * That coroutine plays another clip and restarts the completion animator on UIManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BlackListUI : MonoBehaviour
{
    public RectTransform defeatRect;
    public Animator anim;
    private AudioSource audio;
    void Start()
    {
        audio = GetComponent<AudioSource>();
    }

    public IEnumerator OnStartBlackList(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Slides the first child to local x 0 over 0.1 seconds, and the sound fires only once the
        // slide has finished.
        transform.GetChild(0).DOLocalMoveX(0, 0.1f).SetEase(Ease.Linear).OnComplete(() => OnSound());
    }

    public void OnSound()
    {
        if (GameController.instance.music == 1)
        {
            audio.Play();
        }
    }

    public IEnumerator SetBossDefeat(float waitTime)
    {
        defeatRect.gameObject.SetActive(false);
        // The parent is hidden and shown along with the rect, because an active child stays
        // invisible under an inactive parent.
        defeatRect.parent.gameObject.SetActive(false);
        yield return new WaitForSeconds(waitTime);
        defeatRect.gameObject.SetActive(true);
        defeatRect.parent.gameObject.SetActive(true);
        defeatRect.DOScale(Vector3.one, 0.1f).OnComplete(() => OnCompleteSetBossDefeat());
    }

    public void OnCompleteSetBossDefeat()
    {
        if (GameController.instance.music == 1)
        {
            // Replacing the clip also affects any later OnSound call, which will play dongDau
            // instead of the clip it started with.
            audio.clip = SoundAndAudioManager.instance.dongDau;
            audio.Play();
        }
    }

    public IEnumerator SetEndBossDefeat(float waitTime)
    {
        defeatRect.gameObject.SetActive(false);
        defeatRect.parent.gameObject.SetActive(false);
        yield return new WaitForSeconds(waitTime);
        defeatRect.gameObject.SetActive(true);
        defeatRect.parent.gameObject.SetActive(true);
        defeatRect.DOScale(Vector3.one, 0.1f).OnComplete(() => OnCompleteSetEndBossDefeat());
    }

    public void OnCompleteSetEndBossDefeat()
    {
        if (GameController.instance.music == 1)
        {
            audio.clip = SoundAndAudioManager.instance.dongDau;
            audio.Play();
        }
        StartCoroutine(CompleteEndBossDefeat());
    }

    public IEnumerator CompleteEndBossDefeat()
    {
        yield return new WaitForSeconds(0.5f);
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.blackListComplete);
        UIManager.instance.animCompleteBlackList.SetBool("IsRun", true);
        // Restarts layer 0 of the animator from normalized time 0.
        UIManager.instance.animCompleteBlackList.Play(0, 0, 0);
    }

    void Update()
    {

    }
}
