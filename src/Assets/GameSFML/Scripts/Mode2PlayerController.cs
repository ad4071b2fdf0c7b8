/*
 * Runs a countdown of timeMode2Player minutes each frame while the game controller's two-player
 * flag is set. It starts the barrier once at the halfway point and pushes the remaining seconds to
 * the UI; OnStartMode2Player resets the elapsed time and raises the flag.
 */
using UnityEngine;

public class Mode2PlayerController : MonoBehaviour
{
    public int timeMode2Player = 0;

    public float timePlayCurMode2Player;

    private void Update()
    {
        if (GameController.instance.isPlayMode2Player == true)
        {
            if (timePlayCurMode2Player < timeMode2Player * 60)
            {
                timePlayCurMode2Player += Time.deltaTime;

                if (timePlayCurMode2Player > timeMode2Player * 30 && !Manager.instance.barrier.gameObject.activeSelf)
                {
                    Manager.instance.barrier.OnStart();
                    Manager.instance.barrier.gameObject.SetActive(true);
                }

                // The shown value is capped at 60: with timeMode2Player = 2 and 10 s elapsed, 120
                // - 10 = 110 displays as 60.
                UIManager.instance.SetTimeTxtMode2Player(Mathf.Clamp(timeMode2Player*60 - Mathf.FloorToInt(timePlayCurMode2Player),0, 60));
            }
            else
            {
                UIManager.instance.SetTimeTxtMode2Player(0);

                if (GameController.instance.modePlay == Mode.PvP)
                {
                    GameController.instance.stateGame = StateGame.EndGame;
                    UIManager.instance.OnEndGamePvP();
                }
                
                // Clearing the flag stops every later tick until OnStartMode2Player runs again.
                GameController.instance.isPlayMode2Player = false;
            }
        }
    }

    public void OnStartMode2Player()
    {
        timePlayCurMode2Player = 0;
        GameController.instance.isPlayMode2Player = true;
    }
}
