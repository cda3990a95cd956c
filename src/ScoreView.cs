/*
 * Shows the score on the attached Text, rewritten on every OnScoreChange, including the reset to 0
 * at the start of each round.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreView : MonoBehaviour
{
    Text scoreText;

    private void Awake()
    {
        scoreText = GetComponent<Text>();
    }

    private void OnEnable()
    {
        GameController.OnScoreChange += GameController_OnScoreChange;
    }

    void GameController_OnScoreChange(int value)
    {
        scoreText.text = value.ToString();
    }

    private void OnDisable()
    {
        GameController.OnScoreChange -= GameController_OnScoreChange;
    }
}
