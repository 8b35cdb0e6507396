/*
 * Plays the game's sound effects from AudioSource fields, one per event, assigned in the
 * Inspector. Other code reaches it through the static instance. Each named Play method forwards
 * its own field to PlayAudioSource.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioSource playerHitSound;
    public AudioSource bonusHitSound;
    public AudioSource bonusFinalHitSound;
    public AudioSource confettiSound;
    public AudioSource gameOverSound;
    public AudioSource buttonClickSound;
    public AudioSource levelCompleteSound;
    public AudioSource fireworksSound;
    public AudioSource glassBreakSound;

    public static SoundManager instance;


    void Awake()
    {
        // The first SoundManager to wake claims instance. Any later copy destroys its whole
        // GameObject, so sources placed on that copy never play.
        if (instance == null)
        {
            //FRIST THING TO HAPPEN: Make this a singleton
            instance = this;
        }
        else
        {
            if (instance != this) Destroy(gameObject);
        }
    }

    public void PlayAudioSource(AudioSource audioSource)
    {
        // Play restarts a source that is already playing, so a sound triggered again quickly cuts
        // off its earlier run rather than overlapping it.
        audioSource.Play();
    }

    public void PlayPlayerHitSound()
    {
        PlayAudioSource(playerHitSound);   
    }

    public void PlayGameOverSound()
    {
        PlayAudioSource(gameOverSound);
    }

    public void PlayButtonClickSound()
    {
        PlayAudioSource(buttonClickSound);
    }

    public void PlayLevelCompleteSound()
    {
        PlayAudioSource(levelCompleteSound);
    }

    public void PlayConfettiSound()
    {
        PlayAudioSource(confettiSound);
    }

    public void PlayBonusHitSound()
    {
        PlayAudioSource(bonusHitSound);
    }

    public void PlayBonusFinalHitSound()
    {
        PlayAudioSource(bonusFinalHitSound);
    }

    public void PlayFireworksSound()
    {
        PlayAudioSource(fireworksSound);
    }

    public void PlayGlassBreakSound()
    {
        PlayAudioSource(glassBreakSound);
    }

}
