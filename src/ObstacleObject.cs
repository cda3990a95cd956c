/*
 * Acts as a spawn point for one obstacle type. Each enabled instance whose ObstacleType matches a
 * request takes ObstacleGameObject from the shared pool at its own position with no rotation.
 * Several points of the same type all spawn on one request.
 */
using UnityEngine;

public class ObstacleObject : MonoBehaviour
{
    public ObstacleType ObstacleType;
    public GameObject ObstacleGameObject;

    Transform thisTransform;

    private void Awake()
    {
        thisTransform = GetComponent<Transform>();
    }

    private void OnEnable()
    {
        ObstacleGenerator.OnSpawnObstacle += ObstacleGenerator_OnSpawnObstacle;
    }

    private void OnDisable()
    {
        ObstacleGenerator.OnSpawnObstacle -= ObstacleGenerator_OnSpawnObstacle;
    }

    void ObstacleGenerator_OnSpawnObstacle(ObstacleType type)
    {
        if (type == ObstacleType)
        {
            PathologicalGames.PoolManager.Pools[GameData.ObstaclePoolName].Spawn(ObstacleGameObject, thisTransform.position, Quaternion.identity);
        }
    }
}
