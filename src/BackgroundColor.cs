/*
 * Tweens this object's material colour over one second to a colour picked for each game phase, and
 * listens to GameController's static phase event only while enabled.
 */
using UnityEngine;
using DG.Tweening;

public class BackgroundColor : MonoBehaviour
{
    public Color MainMenuColor = Color.white;
    public Color GameplayColor = Color.white, ResultColor = Color.white;

    Material objectMaterial;

    private void Awake()
    {
        // Renderer.material gives this renderer its own material instance, so the tween does not
        // recolour other objects that share the asset.
        objectMaterial = GetComponent<Renderer>().material;
    }

    private void OnEnable()
    {
        GameController.OnGamePhaseChanged += GameController_OnGamePhaseChanged;
    }

    void GameController_OnGamePhaseChanged(GamePhase currentGamePhase)
    {
        if (currentGamePhase == GamePhase.MainMenu)
        {
            ChangeColor(MainMenuColor);
        }
        else if (currentGamePhase == GamePhase.Play)
        {
            ChangeColor(GameplayColor);
        }
        else if (currentGamePhase == GamePhase.End)
        {
            ChangeColor(ResultColor);
        }
    }

    private void OnDisable()
    {
        GameController.OnGamePhaseChanged -= GameController_OnGamePhaseChanged;
    }

    void ChangeColor(Color targetColor)
    {
        objectMaterial.DOColor(targetColor, 1.0f);
    }
}
