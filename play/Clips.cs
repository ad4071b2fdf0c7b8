// The scene's animation clips that drive game objects or raise animation events: the host's part of Unity's Animator.
using System.Collections;
using UnityEngine;

namespace Play
{
    // The tutorial: a hand draws the bow back from the player (tay1 moving), lets go (tay0), then the clip's
    // event calls UIEffect.EndTutorial on the same object.
    public class TutorialHand : MonoBehaviour
    {
        public Vector3 from, to;
        public float drawTime = 1, startDelay = 1;

        void OnEnable()
        {
            if (GameController.instance.isPlayTutorial == 0) StartCoroutine(Play());
        }

        IEnumerator Play()
        {
            UIManager ui = UIManager.instance;
            yield return new WaitForSeconds(startDelay);
            ui.tay1.transform.position = from;
            ui.tay1.SetActive(true);
            for (float t = 0; t < drawTime; t += Time.deltaTime)
            {
                yield return null;
                ui.tay1.transform.position = Vector3.Lerp(from, to, t / drawTime);
            }
            ui.tay1.transform.position = to;
            yield return null;
            ui.tay0.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            ui.tay0.SetActive(false);
            ui.tay1.SetActive(false);
            GetComponent<UIEffect>().EndTutorial();
        }
    }

    // The completed black list: when its Animator's IsRun turns on, the clip plays and its end event calls
    // UIEffect.EndCompleteBlackListAnim on the same object.
    public class CompleteBlackListClip : MonoBehaviour
    {
        public float length = 1;
        bool wasRunning;

        void Update()
        {
            bool running = GetComponent<Animator>().GetBool("IsRun");
            if (running && !wasRunning) StartCoroutine(End());
            wasRunning = running;
        }

        IEnumerator End()
        {
            yield return new WaitForSeconds(length);
            GetComponent<UIEffect>().EndCompleteBlackListAnim();
        }
    }
}
