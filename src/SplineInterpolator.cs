using UnityEngine;

/// <summary>
/// Moves its transform along points by Hermite interpolation with Catmull-Rom tangents, at speed
/// units per second, facing along the path. Disabled until StartInterpolation.
/// </summary>
public class SplineInterpolator : MonoBehaviour
{
    const int AheadSegments = 20;
    const int BehindSegments = 5;

    Vector3[] points;
    float speed;
    eWrapMode wrapMode;
    OnEndCallback onEnd;
    int segment;
    float t;

    void Awake()
    {
        enabled = false;
    }

    /// <summary>
    /// LOOP closes the path and wraps forever; ONCE stops at the last point and calls onEnd.
    /// </summary>
    public void StartInterpolation(Vector3[] points, float speed, eWrapMode wrapMode, OnEndCallback onEnd)
    {
        this.points = points;
        this.speed = speed;
        this.wrapMode = wrapMode;
        this.onEnd = onEnd;
        segment = 0;
        t = 0;
        Place();
        enabled = true;
    }

    void Update()
    {
        // Segment lengths are taken as the chords between points.
        float dist = speed * Time.deltaTime;
        while (dist > 0)
        {
            float length = Vector3.Distance(Point(segment), Point(segment + 1));
            float left = (1 - t) * length;
            if (dist < left)
            {
                t += dist / length;
                break;
            }
            dist -= left;
            t = 0;
            if (++segment >= SegmentCount())
            {
                if (wrapMode == eWrapMode.LOOP)
                {
                    segment = 0;
                }
                else
                {
                    segment = SegmentCount() - 1;
                    t = 1;
                    Place();
                    enabled = false;
                    if (onEnd != null)
                    {
                        onEnd();
                    }
                    return;
                }
            }
        }
        Place();
    }

    /// <summary>
    /// The track ahead in running order, one point a segment, starting at the current position.
    /// </summary>
    public Vector3[] GetForwardHermites()
    {
        Vector3[] result = new Vector3[AheadSegments + 1];
        for (int i = 0; i <= AheadSegments; i++)
        {
            result[i] = Hermite(segment + i, t);
        }
        return result;
    }

    /// <summary>
    /// The same stretch from its far end back to the current position and a few segments past it.
    /// </summary>
    public Vector3[] GetBackwardHermites()
    {
        Vector3[] result = new Vector3[AheadSegments + BehindSegments + 1];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = Hermite(segment + AheadSegments - i, t);
        }
        return result;
    }

    /// <summary>
    /// Sends go once along points moved by offset turned to face the next point (into a lane of the
    /// track), then destroys it.
    /// </summary>
    public static void Launch(GameObject go, Vector3[] points, Vector3 offset, float speed)
    {
        Vector3[] path = new Vector3[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            Vector3 dir = i < points.Length - 1 ? points[i + 1] - points[i] : points[i] - points[i - 1];
            path[i] = points[i] + Quaternion.LookRotation(dir) * offset;
        }
        SplineInterpolator interp = go.GetComponent<SplineInterpolator>();
        if (!interp)
        {
            interp = go.AddComponent<SplineInterpolator>();
        }
        interp.StartInterpolation(path, speed, eWrapMode.ONCE, delegate { Destroy(go); });
    }

    int SegmentCount()
    {
        return wrapMode == eWrapMode.LOOP ? points.Length : points.Length - 1;
    }

    /// <summary>
    /// A loop wraps the index; an open path repeats its end points, which halves the end tangents.
    /// </summary>
    Vector3 Point(int i)
    {
        if (wrapMode == eWrapMode.LOOP)
        {
            return points[(i % points.Length + points.Length) % points.Length];
        }
        return points[System.Math.Max(0, System.Math.Min(i, points.Length - 1))];
    }

    Vector3 Tangent(int i)
    {
        return (Point(i + 1) - Point(i - 1)) * 0.5f;
    }

    Vector3 Hermite(int seg, float u)
    {
        float u2 = u * u, u3 = u2 * u;
        return Point(seg) * (2 * u3 - 3 * u2 + 1) + Tangent(seg) * (u3 - 2 * u2 + u)
            + Point(seg + 1) * (-2 * u3 + 3 * u2) + Tangent(seg + 1) * (u3 - u2);
    }

    Vector3 HermiteTangent(int seg, float u)
    {
        float u2 = u * u;
        return Point(seg) * (6 * u2 - 6 * u) + Tangent(seg) * (3 * u2 - 4 * u + 1)
            + Point(seg + 1) * (-6 * u2 + 6 * u) + Tangent(seg + 1) * (3 * u2 - 2 * u);
    }

    void Place()
    {
        transform.position = Hermite(segment, t);
        transform.rotation = Quaternion.LookRotation(HermiteTangent(segment, t));
    }
}
