/*
 * During Play, moves the player between two marker positions on mouse press and release, and
 * reports each move through GameController. On a hit, it spawns the destroyed particle from the
 * pool and deactivates itself.
 */
using UnityEngine;
using DG.Tweening;

public class Player : MonoBehaviour
{
    Transform thisTransform;

    public Transform PlayerMaxPos, PlayerMinPos;
    public float UpDownSpeed;

    bool isGameRunning;

    [SerializeField]
    GameObject DestroyedParticle;

    private void Awake()
    {
        thisTransform = GetComponent<Transform>();
    }

    private void OnEnable()
    {
        GameController.OnGamePhaseChanged += GameController_OnGamePhaseChanged;
        ObjectCollider.OnObjectCollide += ObjectCollider_OnObjectCollide;
    }

    void ObjectCollider_OnObjectCollide()
    {
        PathologicalGames.PoolManager.Pools[GameData.ObstaclePoolName].Spawn(DestroyedParticle, thisTransform.position, Quaternion.identity);

        // Deactivating runs OnDisable, which removes both handlers, so this object stops reacting
        // until it is enabled again, for example by the scene reload on restart.
        thisTransform.gameObject.SetActive(false);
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

    private void OnDisable()
    {
        GameController.OnGamePhaseChanged -= GameController_OnGamePhaseChanged;
        ObjectCollider.OnObjectCollide -= ObjectCollider_OnObjectCollide;
    }

    private void Update()
    {
        if (!isGameRunning)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            GameController.ChangePlayerPosition(true);
            // A press sends the player to PlayerMinPos and a release returns it to PlayerMaxPos.
            // Each tween lasts UpDownSpeed seconds, so a larger value means slower movement.
            thisTransform.DOMove(PlayerMinPos.position, UpDownSpeed);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            GameController.ChangePlayerPosition(false);
            thisTransform.DOMove(PlayerMaxPos.position, UpDownSpeed);
        }
    }
}
