/*
 * Tints this GameObject's Image white when audio is on and black when off, following
 * AudioController's status event only while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioButtonView : MonoBehaviour
{
    private Image AudioSprite;

    private void Awake()
    {
        // Awake runs before OnEnable, so the Image is cached before the handler can fire.
        AudioSprite = GetComponent<Image>();
    }

    private void OnEnable()
    {
        AudioController.OnAudioStatusChanged += AudioController_OnAudioStatusChanged;
    }

    private void AudioController_OnAudioStatusChanged(bool isAudioOn)
    {
        AudioSprite.color = isAudioOn ? Color.white : Color.black;
    }

    private void OnDisable()
    {
        AudioController.OnAudioStatusChanged -= AudioController_OnAudioStatusChanged;
    }
}
