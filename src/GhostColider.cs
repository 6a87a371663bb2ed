using UnityEngine;

/// <summary>
/// The ghost runner's hit box: an Obstacle of type Ghost.
/// </summary>
public class GhostColider : Obstacle
{
    public GhostColider()
    {
        type = ObstacleType.Ghost;
    }
}
