using System.Collections;
using UnityEngine;

/// <summary>
/// Drives the player's rig round the looping track given by splineRoot's children, through the
/// SplineInterpolator beside it.
/// </summary>
public class SplineController : MonoBehaviour
{
    public GameObject splineRoot;
    public float speed = 10f;

    SplineInterpolator interp;
    bool started;

    void Awake()
    {
        interp = GetComponent<SplineInterpolator>();

        // Sorted by name, as Obstacles sorts the same points.
        ArrayList nodes = new ArrayList(splineRoot.GetComponentsInChildren(typeof(Transform)));
        nodes.Remove(splineRoot.transform);
        nodes.Sort(new GameObjectNameComparer());
        Vector3[] points = new Vector3[nodes.Count];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = ((Transform)nodes[i]).position;
        }

        // Set up at once but held still until start: the rig stands at the first point facing
        // along the track, and the track ahead can be read (a shot in the countdown).
        interp.StartInterpolation(points, speed, eWrapMode.LOOP, null);
        interp.enabled = false;
    }

    /// <summary>
    /// Begins the run.
    /// </summary>
    public void start()
    {
        started = true;
        interp.enabled = true;
    }

    /// <summary>
    /// Pauses or resumes the rig; resuming before start does nothing.
    /// </summary>
    public void ToggleEnabled(bool e)
    {
        if (started)
        {
            interp.enabled = e;
        }
    }
}
