/*
 * Tweens the attached Light's colour over one second on each phase change: EndColor for End, and
 * MainMenuColor for both MainMenu and Play.
 */
using UnityEngine;
using DG.Tweening;

public class LightColor : MonoBehaviour
{
    /// <summary>
    /// new Color() is transparent black, so these fields have a visible effect only once they are
    /// set in the Inspector.
    /// </summary>
    public Color MainMenuColor = new Color();
    public Color EndColor = new Color();

    private Light GameLight;

    private void Awake()
    {
        GameLight = GetComponent<Light>();
    }

    private void OnEnable()
    {
        GameController.OnGamePhaseChanged += GameController_OnGamePhaseChanged;
    }

    void GameController_OnGamePhaseChanged(GamePhase currentGamePhase)
    {
        if (currentGamePhase == GamePhase.End)
        {
            changeColor(EndColor);
        }
        else
        {
            changeColor(MainMenuColor);
        }
    }

    private void OnDisable()
    {
        GameController.OnGamePhaseChanged -= GameController_OnGamePhaseChanged;
    }

    void changeColor(Color targetColor)
    {
        GameLight.DOColor(targetColor, 1.0f);
    }
}
