/*
 * Plays UI click sounds and stops or restarts both audio sources when EventManager raises its
 * events. It also mutes background music according to a PlayerPrefs value.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    public AudioSource backGroundMusicSource;
    public AudioSource generalMusicSource;
    public AudioClip clickSound;

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps a disabled or destroyed instance off
    /// the static events.
    /// </summary>
    private void OnEnable()
    {

        EventManager.ClickSoundEvent += ClickSoundPlay;
        EventManager.GamePauseEvent += StopAllSounds;
    }

    private void OnDisable()
    {

        EventManager.ClickSoundEvent -= ClickSoundPlay;
        EventManager.GamePauseEvent -= StopAllSounds;
    }


    void Update()
    {
        // This is polled every frame, so a preference change applies at once; 0, which is also the
        // unset default, means unmuted.
        if (PlayerPrefs.GetInt("music") == 0)
        {
            backGroundMusicSource.mute = false;
        }
        else
        {
            backGroundMusicSource.mute = true;
        }
    }

    void StopAllSounds(bool isStop)
    {
        if (isStop)
        {
            backGroundMusicSource.Stop();
            generalMusicSource.Stop();
        }
        else
        {
             backGroundMusicSource.Play();
            generalMusicSource.Play();
        }
    }


    void ClickSoundPlay()
    {
        // A sound value of 1 suppresses the click; any other value, including unset, plays it.
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            return;
        }
        else
            generalMusicSource.PlayOneShot(clickSound);
    }
}
