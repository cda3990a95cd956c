/*
 * Runs a round: it broadcasts phase changes, keeps the score and the saved high score, and turns
 * collision and trigger events from the scene into those updates. A round goes to MainMenu at
 * Start, to Play when StartGame is called, and to End when an ObjectCollider reports a hit, and a
 * restart reloads the scene. The events are static, so they outlive a scene; each listener shown
 * adds its handler in OnEnable and removes it in OnDisable.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public enum GamePhase
{
    MainMenu,
    Play,
    End
}

public class GameController : MonoBehaviour
{
    const string HIGHSCOREKEY = "HIGHSCORE";

    public delegate void GamePhaseChange(GamePhase currentGamePhase);

    public static event GamePhaseChange OnGamePhaseChanged;
    public GamePhase currentGamePhase;

    public delegate void ScoreChange(int value);
    public static event ScoreChange OnScoreChange;

    public int GameScore;
    int HighScore;

    public delegate void ResultStats(bool isHighScore, int value, int lastHighScore);
    public static event ResultStats OnResultStatsUpdate;

    public delegate void PlayerChangePosition(bool isDown);
    public static event PlayerChangePosition OnPlayerChangePosition;


    AdMobController adController;

    /// <summary>
    /// Static, so it survives scene reloads, and each load adds two: one in Awake and one in
    /// CheckInterstitialCondition. Trace: load one gives 1 then 2, load two gives 3 then 4, and
    /// load three reaches 5, which resets the count to 0 and shows an ad.
    /// </summary>
    private static int totalUserSession = 0;

    private void Awake()
    {
        adController = FindObjectOfType<AdMobController>();
        totalUserSession++;
    }

    private void OnEnable()
    {
        ObjectCollider.OnObjectCollide += ObjectCollider_OnObjectCollide;
        ScoreTrigger.OnPlayerExitTrigger += ScoreTrigger_OnPlayerExitTrigger;
    }

    private void OnDisable()
    {
        ObjectCollider.OnObjectCollide -= ObjectCollider_OnObjectCollide;
        ScoreTrigger.OnPlayerExitTrigger -= ScoreTrigger_OnPlayerExitTrigger;
    }

    void ChangeGameScore(int value)
    {
        GameScore = value;

        if (OnScoreChange != null)
        {
            OnScoreChange(value);
        }
    }

    void UpdateGameScore(int value)
    {
        GameScore += value;
        ChangeGameScore(GameScore);
    }

    void ScoreTrigger_OnPlayerExitTrigger()
    {
        UpdateGameScore(1);
    }

    void ObjectCollider_OnObjectCollide()
    {
        bool isHighScore = false;

        // The comparison is strictly greater, so equalling the stored best is not a new high
        // score. A new best is written to PlayerPrefs at once.
        if (GameScore > HighScore)
        {
            PlayerPrefs.SetInt(HIGHSCOREKEY, GameScore);
            HighScore = GameScore;

            isHighScore = true;
        }

        // Results go out before the End phase, so UIController has filled its texts before it
        // schedules the result panel.
        SendResultScore(isHighScore, GameScore, HighScore);
        System.GC.Collect();
        ChangeGamePhase(GamePhase.End);
    }

    public void SendResultScore(bool isHighScore, int scoreValue, int lastHighScore)
    {
        if (OnResultStatsUpdate != null)
        {
            OnResultStatsUpdate(isHighScore, scoreValue, lastHighScore);
        }
    }

    public static void ChangePlayerPosition(bool isDown)
    {
        if (OnPlayerChangePosition != null)
        {
            OnPlayerChangePosition(isDown);
        }
    }

    public void ChangeGamePhase(GamePhase targetGamePhase)
    {
        currentGamePhase = targetGamePhase;

        if (OnGamePhaseChanged != null)
        {
            OnGamePhaseChanged(currentGamePhase);
        }
    }

    void CheckInterstitialCondition()
    {
        totalUserSession++;

        if (totalUserSession >= 5)
        {
            totalUserSession = 0;
            adController.ShowInterstitial();
        }
    }

    private void Start()
    {
        ChangeGamePhase(GamePhase.MainMenu);
        HighScore = PlayerPrefs.GetInt(HIGHSCOREKEY, 0);

        StartCoroutine(yieldCheckAds());
    }

    IEnumerator yieldCheckAds()
    {
        yield return new WaitForEndOfFrame();

        CheckInterstitialCondition();
    }

    public void StartGame()
    {
        // Resets the score first, so ScoreView shows 0 before the Play phase starts the spawner
        // and movement.
        ChangeGameScore(0);
        ChangeGamePhase(GamePhase.Play);
    }

    public void RestartGame()
    {
        // Reloading recreates the scene's objects, which resets the score, phase and counters.
        // Static fields such as totalUserSession and AudioController's mute flag carry over.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && currentGamePhase == GamePhase.MainMenu)
        {
            Application.Quit();
        }
    }
}
