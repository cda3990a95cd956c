/*
 * Once this object's world y falls below -12, returns it to the obstacle pool. The check runs each
 * frame while the object is active.
 */
using UnityEngine;

public class PoolByPosition : MonoBehaviour
{
    Transform thisTransform;

    private void Awake()
    {
        thisTransform = GetComponent<Transform>();
    }

    private void Update()
    {
        if (thisTransform.position.y < -12)
        {
            PathologicalGames.PoolManager.Pools[GameData.ObstaclePoolName].Despawn(thisTransform);
        }
    }
}
