/*
 * Plays the game's sound through one AudioSource. It mutes or unmutes that source, fades its
 * volume when the game phase changes, and plays one-shot clips when the player moves or an
 * obstacle is hit. All playback goes through CurrentAudioSource, which falls back to the first
 * AudioSource found in the scene when none is assigned. The mute choice is kept in a static field,
 * so it survives scene reloads, and Start applies it again to the new scene's source.
 */
using DG.Tweening;
using UnityEngine;

public class AudioController : MonoBehaviour
{
    public AudioClip UpSFX, DownSFX, DestroyedSFX;
    private static bool IsAudioOn = true;

    public delegate void AudioStatus(bool isAudioOn);
    public static event AudioStatus OnAudioStatusChanged;

    public AudioSource GameAudioSource;

    /// <summary>
    /// Mutes the source and then notifies listeners. It does not change IsAudioOn, so only
    /// ToggleAudio updates the stored setting.
    /// </summary>
    public void ChangeAudioStatus(bool audioStatus)
    {
        CurrentAudioSource.mute = !audioStatus;

        if (OnAudioStatusChanged != null)
        {
            OnAudioStatusChanged(audioStatus);
        }
    }

    public AudioSource CurrentAudioSource
    {
        get
        {
            if (GameAudioSource == null)
            {
                GameAudioSource = FindObjectOfType<AudioSource>();
            }

            return GameAudioSource;
        }
    }

    private void Start()
    {
        ChangeAudioStatus(IsAudioOn);
    }

    private void OnEnable()
    {
        GameController.OnGamePhaseChanged += GameController_OnGamePhaseChanged;
        GameController.OnPlayerChangePosition += GameController_OnPlayerChangePosition;
        ObjectCollider.OnObjectCollide += ObjectCollider_OnObjectCollide;
    }

    void GameController_OnGamePhaseChanged(GamePhase currentGamePhase)
    {
        if (currentGamePhase == GamePhase.Play)
        {
            // Tweens a virtual float from the current volume to 0.5 over half a second and writes
            // each step through setAudioVolume. Any other phase fades to 0.2 in the same way.
            DOTween.To(setAudioVolume, CurrentAudioSource.volume, 0.5f, 0.5f);
        }
        else
        {
            DOTween.To(setAudioVolume, CurrentAudioSource.volume, 0.2f, 0.5f);
        }
    }

    void setAudioVolume(float volumeValue)
    {
        CurrentAudioSource.volume = volumeValue;
    }

    void ObjectCollider_OnObjectCollide()
    {
        CurrentAudioSource.PlayOneShot(DestroyedSFX);
    }

    void playOneShot(AudioClip audio)
    {
        CurrentAudioSource.PlayOneShot(audio);
    }

    void GameController_OnPlayerChangePosition(bool isDown)
    {
        if (isDown)
        {
            playOneShot(DownSFX);
        }
        else
        {
            playOneShot(UpSFX);
        }
    }

    private void OnDisable()
    {
        GameController.OnGamePhaseChanged -= GameController_OnGamePhaseChanged;
        GameController.OnPlayerChangePosition -= GameController_OnPlayerChangePosition;
        ObjectCollider.OnObjectCollide -= ObjectCollider_OnObjectCollide;
    }

    public void ToggleAudio()
    {
        IsAudioOn = !IsAudioOn;
        ChangeAudioStatus(IsAudioOn);
    }
}
