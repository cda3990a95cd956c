/*
 * During the Play phase, raises a spawn request on a timer, and matching ObstacleObject spawners
 * place the obstacle. Each request picks a random type, corrected so neither type leads the other
 * by more than two. The delay between requests shrinks as the score grows.
 */
using UnityEngine;
using System;

public enum ObstacleType
{
    AirObstacle,
    GroundObstacle
}

public class ObstacleGenerator : MonoBehaviour
{
    public delegate void SpawnObstacle(ObstacleType type);
    public static event SpawnObstacle OnSpawnObstacle;

    public static void GenerateObstacle(ObstacleType obstacleType)
    {
        if (OnSpawnObstacle != null)
        {
            OnSpawnObstacle(obstacleType);
        }
    }

    public float SpawnDelay;
    float currentSpawnTimer;

    bool isSpawnerRunning;

    //Anti boring progression
    int AirObstacleCount = 0, GroundObstacleCount = 0;

    GameController gameController;

    private void Awake()
    {
        gameController = FindObjectOfType<GameController>();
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
            isSpawnerRunning = true;
        }
        else
        {
            isSpawnerRunning = false;
        }
    }

    void Update()
    {
        if (!isSpawnerRunning)
            return;

        currentSpawnTimer += Time.deltaTime;

        // The timer resets before spawning, and any new delay set below applies from the next
        // cycle.
        if (currentSpawnTimer >= SpawnDelay)
        {
            currentSpawnTimer = 0;
            GenerateObstacle(GetRandomObstacleType());

            // A score above 10 sets 0.44, and the chain below then overrides it for higher scores.
            // Example: score 25 gives 0.44 and then 0.43, and score 160 ends at 0.39. At 10 or
            // below, the Inspector value stays.
            if (gameController.GameScore > 10)
            {
                SpawnDelay = 0.44f;
            }

            if (gameController.GameScore > 150)
            {
                SpawnDelay = 0.39f;
            }
            else if (gameController.GameScore > 100)
            {
                SpawnDelay = 0.4f;
            }
            else if (gameController.GameScore > 50)
            {
                SpawnDelay = 0.41f;
            }
            else if (gameController.GameScore > 30)
            {
                SpawnDelay = 0.42f;
            }
            else if (gameController.GameScore > 20)
            {
                SpawnDelay = 0.43f;
            }
        }
    }

    ObstacleType GetRandomObstacleType()
    {
        Array values = Enum.GetValues(typeof(ObstacleType));
        System.Random random = new System.Random();
        ObstacleType randomType = (ObstacleType)values.GetValue(random.Next(values.Length));

        // Forces the other type once one type leads by two or more. Example: from 0/0, two random
        // air picks give 2/0, and the third pick becomes ground.
        if (AirObstacleCount - 1 > GroundObstacleCount)
        {
            randomType = ObstacleType.GroundObstacle;
        }
        else if (GroundObstacleCount - 1 > AirObstacleCount)
        {
            randomType = ObstacleType.AirObstacle;
        }

        if (randomType == ObstacleType.AirObstacle)
            AirObstacleCount++;
        else
            GroundObstacleCount++;

        return randomType;
    }
}
