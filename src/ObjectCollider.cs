/*
 * Raises the static OnObjectCollide event when a collider tagged Player enters this trigger.
 * GameController ends the round on it, and Player, AudioController and ShakedClient also react to
 * it.
 */
using UnityEngine;

public class ObjectCollider : MonoBehaviour
{
    public delegate void ObjectCollide();
    public static event ObjectCollide OnObjectCollide;

    public void ObjectCollideDetected()
    {
        if (OnObjectCollide != null)
        {
            OnObjectCollide();
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            ObjectCollideDetected();
        }
    }
}
