/*
 * Holds handlers for UI events. Press handlers shrink the target to 0.9 scale, and only the
 * general button press also plays the click sound. The release handler sets the scale back to 1.
 * Other handlers close a panel, end the tutorial and reset player one's bow and stance, start the
 * random-gift blacklist coroutine, or disable this object's Animator.
 */
using UnityEngine;

public class UIEffect : MonoBehaviour {

    public void EffectClickDownButton (Transform obj) {
        SoundAndAudioManager.instance.SetAudioOther (SoundAndAudioManager.instance.clickButton);
        // z stays at 1, so only the width and height shrink.
        obj.localScale = new Vector3 (0.9f, 0.9f, 1);
    }

     public void EffectClickDownModeCampain (Transform obj) {
        obj.localScale = new Vector3 (0.9f, 0.9f, 1);
    }

    public void EffectClickDownMode2Player (Transform obj) {
        obj.localScale = new Vector3 (0.9f, 0.9f, 1);
    }

    public void EffectClickUpButton (Transform obj) {
        obj.localScale = new Vector3 (1, 1, 1);
    }

    public void SetDeactivePanel (GameObject panel) {
        // While a random gift is in progress, the panel is left open.
        if(!UIManager.instance.isRandomGift) {
            panel.SetActive (false);
        }
    }

    public void EndTutorial () {
        UIManager.instance.animTutorial.SetBool ("End", true);

        GameController.instance.isPlayTutorial = 1;
        GameController.instance.isSpawnSuperHintFire = 0;

        // The tutorial flag is saved to PlayerPrefs, so it remains set in later sessions.
        PlayerPrefs.SetInt ("IsPlayTutorial", GameController.instance.isPlayTutorial);

        Manager.instance.player1.isClick = false;
        Manager.instance.player1.bow.isInitial = true;
        // Clears the existing hint first, then SetBeginFire resets the bow state.
        Manager.instance.player1.bow.ClearHintFire ();
        Manager.instance.player1.bow.SetBeginFire (false, false);

        Manager.instance.player1.stickManAnimation.stateStickMan = StateStickMan.Idle;
        Manager.instance.player1.stickManAnimation.OnIdle ();

    }

    public void EndCompleteBlackListAnim () {
        // The coroutine runs on this component, so disabling or destroying this object stops it.
        StartCoroutine (UIManager.instance.RandomGiftCompleteBlackList (0.25f));
    }

    public void EndAnimation () {
        GetComponent<Animator> ().enabled = false;
    }
}
