/*
 * Runs a repeating background-music cycle and offers helpers that play clips or switch AudioSource
 * components on and off based on GameController's sound and music values. Awake stores the first
 * instance in the static field and caches this object's AudioSource, which Update then drives.
 * Update alternates a play phase of just over 36 seconds with a silent phase of just over 10
 * seconds, both timed by curTime. Other scripts pass their own sources and clips to the Set and
 * Turn methods.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SoundAndAudioManager : MonoBehaviour
{
    /// <summary>
    /// Set only by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static SoundAndAudioManager instance;
    private AudioSource audioSourceBG;
    public bool isRunBG = true;

    /// <summary>
    /// Seconds elapsed in the current phase; exactly zero marks a phase start, when a clip is
    /// chosen and played or the source is stopped.
    /// </summary>
    public float curTime;

    //BG
    public AudioClip bgNoel;
    public AudioClip bg1;
    public AudioClip bg2;
    public AudioClip headshot;
    public AudioClip trungnguoi;
    public AudioClip trungGo;
    public AudioClip dead;
    public AudioClip arrowExplosion;
    public AudioClip fire;
    public AudioClip getNewWeapon;
    public AudioClip coinAdd;
    public AudioClip spin;
    public AudioClip ice;
    public AudioClip attackShield;
    public AudioClip useShield;
    public AudioClip heal, blackList, clickButton, clickButtonInfoScroll, openBox, dongDau, scroll, blackListComplete;
    public AudioClip endGameWin, endGameDraw, endGameLose;
    public AudioClip upgrade;
    public AudioClip keoCung;
    public AudioClip fireGrowBig, fireGrowSmall;
    public AudioSource otherSource;
    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }

        audioSourceBG = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if(isRunBG)
        {
            // This exact float comparison works because each phase change resets curTime to the
            // literal 0.
            if (curTime == 0)
            {
                if (GameController.instance.stateGame == StateGame.RunningGame)
                {
                    // Random.Range with int arguments excludes the upper bound, so this yields 0
                    // or 1, an even pick between bg1 and bg2.
                    switch (UnityEngine.Random.Range(0, 2))
                    {
                        case 0:
                            {
                                audioSourceBG.clip = bg1;
                                break;
                            }
                        case 1:
                            {
                                audioSourceBG.clip = bg2;
                                break;
                            }
                    }
                }
                else
                {
                    audioSourceBG.clip = bgNoel;
                }

                audioSourceBG.Play();
            }

            curTime += Time.deltaTime;

            if (curTime > 36)
            {
                curTime = 0;
                isRunBG = false;
            }
        }
        else
        {
            if (curTime == 0)
            {
                audioSourceBG.Stop();
            }

            curTime += Time.deltaTime;

            if (curTime > 10)
            {
                curTime = 0;
                isRunBG = true;
            }
        }

        
    }

    public void TurnOnSound(AudioSource audio)
    {
        audio.enabled = true;
        audio.Play();
    }
    public void TurnOffSound(AudioSource audio)
    {
        audio.enabled = false;
    }

    public void SetSound(AudioSource audio)
    {
        // Only a value of exactly 1 enables and plays the source; any other value disables it.
        if (GameController.instance.sound == 1)
        {
            TurnOnSound(audio);
        }
        else
        {
            TurnOffSound(audio);
        }
    }

    public void SetAudio(AudioSource audio)
    {
        // Unlike SetSound, this only enables or disables the source and never starts playback.
        if (GameController.instance.music == 1)
        {
            TurnOnAudio(audio);
        }
        else
        {
            TurnOffAudio(audio);
        }
    }

    public void TurnOnAudio(AudioSource audio)
    {
        audio.enabled = true;
    }
    public void TurnOffAudio(AudioSource audio)
    {
        audio.enabled = false;
    }

    /// <summary>
    /// Plays whatever the sound and music settings are, replacing the clip the source held.
    /// </summary>
    public void SetAudioHuman(AudioSource human, AudioClip audio)
    {
        human.clip = audio;
        human.Play();
    }

    public void SetAudioOther(AudioClip audio)
    {
        // Any nonzero music value plays here, whereas SetAudio needs exactly 1.
        if (GameController.instance.music != 0)
        {
            otherSource.clip = audio;
            otherSource.Play();
        }
    }
    public void SetAudioOther(AudioClip audio, AudioSource audioSource)
    {
        if (GameController.instance.music != 0)
        {
            audioSource.clip = audio;
            audioSource.Play();
        }
    }
}
