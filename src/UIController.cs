/*
 * Switches between the main menu, game and result panels on each phase change, and fills the
 * result texts from GameController's result event. That event arrives before the End phase, so the
 * texts are set before the result panel appears one second later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIController : MonoBehaviour
{
    const string scoreText = "YOUR SCORE";
    const string newHighScoreText = "NEW HIGHSCORE!";
    const string highScorePrefix = "HIGHSCORE ";

    public GameObject MainMenuPanel, ResultPanel, GamePanel;
    public Text ScoreLabel, ScoreText, HighScoreText;

    private void OnEnable()
    {
        GameController.OnResultStatsUpdate += GameController_OnResultStatsUpdate;
        GameController.OnGamePhaseChanged += GameController_OnGamePhaseChanged;
    }

    void GameController_OnResultStatsUpdate(bool isHighScore, int value, int lastHighScore)
    {
        ScoreText.text = value.ToString();

        if (isHighScore)
        {
            ScoreLabel.text = newHighScoreText;
            // On a new high score the current score is the best, so it is shown; otherwise the
            // stored best arrives as lastHighScore.
            HighScoreText.text = highScorePrefix + value;
        }
        else
        {
            ScoreLabel.text = scoreText;
            HighScoreText.text = highScorePrefix + lastHighScore;
        }
    }

    private void OnDisable()
    {
        GameController.OnResultStatsUpdate -= GameController_OnResultStatsUpdate;
        GameController.OnGamePhaseChanged -= GameController_OnGamePhaseChanged;
    }

    void GameController_OnGamePhaseChanged(GamePhase currentGamePhase)
    {
        if (currentGamePhase == GamePhase.End)
        {
            // The panels stay as they are during the one-second wait, and the coroutine then shows
            // only the result panel.
            StartCoroutine(showResultScreen(1.0f));
        }
        else if (currentGamePhase == GamePhase.Play)
        {
            MainMenuPanel.SetActive(false);
            ResultPanel.SetActive(false);
            GamePanel.SetActive(true);
        }
        else if (currentGamePhase == GamePhase.MainMenu)
        {
            MainMenuPanel.SetActive(true);
            ResultPanel.SetActive(false);
            GamePanel.SetActive(false);
        }
    }

    IEnumerator showResultScreen(float delay)
    {
        yield return new WaitForSeconds(delay);

        MainMenuPanel.SetActive(false);
        GamePanel.SetActive(false);
        ResultPanel.SetActive(true);
    }
}
