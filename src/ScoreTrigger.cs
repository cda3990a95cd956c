/*
 * Raises OnPlayerExitTrigger whenever any collider leaves this trigger, with no tag check.
 * GameController adds one point for each event.
 */
using UnityEngine;

public class ScoreTrigger : MonoBehaviour
{
    public delegate void ExitTrigger();
    public static event ExitTrigger OnPlayerExitTrigger;

    public void PlayerExitTrigger()
    {
        if (OnPlayerExitTrigger != null)
        {
            OnPlayerExitTrigger();
        }
    }

    private void OnTriggerExit(Collider Col)
    {
        PlayerExitTrigger();
    }
}
