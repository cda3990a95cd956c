/// <summary>
/// Holds the pool name shared by every PoolManager spawn and despawn call.
/// </summary>
public static class GameData
{
    public const string ObstaclePoolName = "Obstacle";
}
