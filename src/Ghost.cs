using UnityEngine;

/// <summary>
/// A ghost runner: runs once along its points in its lane, towards and past the rider, then is
/// gone.
/// </summary>
public class Ghost : MonoBehaviour
{
    public float speed = 10f;

    public void InitWithTrack(Vector3[] points, Vector3 laneOffset)
    {
        // It runs against the track, so the rider's left is its right.
        laneOffset.x = -laneOffset.x;
        SplineInterpolator.Launch(gameObject, points, laneOffset, speed);
    }
}
