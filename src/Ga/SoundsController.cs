/*
 * Plays short sound effects through one shared AudioSource and can mute it. Awake publishes the
 * component in the static instance, so other code can call the Play methods without holding a
 * reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundsController : MonoBehaviour
{

    /// <summary>
    /// Every Awake overwrites this, so the last component to wake wins. It stays null until one has
    /// woken.
    /// </summary>
    public static SoundsController instance;
    [SerializeField]
    AudioSource AudioSource_Sounds;
    [SerializeField]
    AudioClip Wave;
    [SerializeField]
    AudioClip Click;
    [SerializeField]
    AudioClip BanTrung;
    [SerializeField]
    AudioClip _Destroy;
    [SerializeField]
    AudioClip MergePlane;
    [SerializeField]
    AudioClip OpenBox;
    // Use this for initialization
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
    }
    public void PlaySoundWave()
    {
    }
    public void PlaySoundClick()
    {
        // PlayOneShot lets clips overlap on the same source instead of cutting off the one already
        // playing.
        AudioSource_Sounds.PlayOneShot(Click);
    }
    public void PlaySoundBanTrung()
    {
        AudioSource_Sounds.PlayOneShot(BanTrung);
    }
    public void PlaySoundDestroy()
    {
        AudioSource_Sounds.PlayOneShot(_Destroy);
    }
    public void PlaySoundOpenBox()
    {
        AudioSource_Sounds.PlayOneShot(OpenBox);
    }
    public void PlaySoundMergePlane()
    {
        AudioSource_Sounds.PlayOneShot(MergePlane);
    }
    public void SetMute(bool isMute)
    {
        // Every Play method uses this source, so muting it silences clips already playing and any
        // later one-shots.
        if (isMute)
        {
            AudioSource_Sounds.mute = true;

        }
        else
        {
            AudioSource_Sounds.mute = false;
        }
    }
}
