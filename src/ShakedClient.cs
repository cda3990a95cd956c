/*
 * Shakes the CameraShake found in the scene at Awake each time an obstacle collision is reported.
 * The lookup runs only once, so a shaker created later is not used.
 */
using UnityEngine;
using Thinksquirrel.CShake;

public class ShakedClient : MonoBehaviour
{
    CameraShake camShake;

    private void Awake()
    {
        camShake = FindObjectOfType<CameraShake>();
    }

    private void OnEnable()
    {
        ObjectCollider.OnObjectCollide += ObjectCollider_OnObjectCollide;
    }

    private void OnDisable()
    {
        ObjectCollider.OnObjectCollide -= ObjectCollider_OnObjectCollide;
    }

    void ObjectCollider_OnObjectCollide()
    {
        camShake.Shake();
    }
}
