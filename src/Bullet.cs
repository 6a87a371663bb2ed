using UnityEngine;

/// <summary>
/// The coconut shot: flies once along the track ahead in the rider's lane, then destroys itself.
/// On the Projectiles layer, so an Obstacle it hits is destroyed.
/// </summary>
public class Bullet : MonoBehaviour
{
    public float speed = 60f;

    public void InitWithTrack(Vector3[] points, Vector3 laneOffset)
    {
        gameObject.layer = LayerMask.NameToLayer("Projectiles");
        SplineInterpolator.Launch(gameObject, points, laneOffset, speed);
    }
}
