/*
 * While the game is in the Play phase, moves the object each frame by MoveVector times MoveSpeed
 * per second.
 */
using UnityEngine;

public class ObjectMover : MonoBehaviour
{
    public float MoveSpeed;
    public Vector3 MoveVector;

    Transform thisTransform;

    /// <summary>
    /// Changes only on a phase event received while enabled. A new instance therefore moves until
    /// the first event arrives, and a pooled object that is enabled again keeps its last value.
    /// </summary>
    bool isGameRunning = true;

    private void Awake()
    {
        thisTransform = GetComponent<Transform>();
    }

    private void OnEnable()
    {
        GameController.OnGamePhaseChanged += GameController_OnGamePhaseChanged;
    }

    private void OnDisable()
    {
        GameController.OnGamePhaseChanged -= GameController_OnGamePhaseChanged;
    }

    void GameController_OnGamePhaseChanged(GamePhase currentGamePhase)
    {
        if (currentGamePhase == GamePhase.Play)
        {
            isGameRunning = true;
        }
        else
        {
            isGameRunning = false;
        }
    }

    void Update()
    {
        if (!isGameRunning)
            return;

        // Translate works in local space by default. Example: MoveVector (0,-1,0) with MoveSpeed
        // 10 moves 10 units per second along the object's own down axis.
        thisTransform.Translate(MoveVector * Time.deltaTime * MoveSpeed);
    }
}
