/*
 * Keeps background music playing by choosing a random clip from BG whenever the source stops, and
 * offers a mute toggle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MusicController : MonoBehaviour {

    public static MusicController instance;
    [SerializeField] private AudioSource AudioSource_Music;

    [SerializeField] private List<AudioClip> BG;


    private void Awake()
    {
        instance = this;
    }

    void Start () {	
    }
    private void Update()
    {

        if (!AudioSource_Music.isPlaying)
        {
            // The integer Range excludes its upper bound, so the index runs from 0 to Count minus
            // 1.
            int random = Random.Range(0, BG.Count);
            AudioSource_Music.PlayOneShot(BG[random]);
        }
    }

    public void SetMute(bool isMute){
        if (isMute)
        {
            AudioSource_Music.mute = true;
        }
        else
        {
            AudioSource_Music.mute = false;
        }
    }

}
