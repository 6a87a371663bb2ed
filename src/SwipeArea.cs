using UnityEngine;

/// <summary>
/// Full-screen touch area behind the level's buttons; a sideways swipe switches lanes, once a
/// touch.
/// </summary>
public class SwipeArea : MonoBehaviour
{
    public GameController control;

    Vector2 startPos;
    bool tracking;

    void Awake()
    {
        enabled = false;
    }

    void TouchDown(Vector2 pos)
    {
        startPos = pos;
        tracking = true;
    }

    void TouchMove(Vector2 pos)
    {
        // 5% of the screen width counts as a swipe; later moves of the same touch are ignored.
        float dx = pos.x - startPos.x;
        if (tracking && Mathf.Abs(dx) > Screen.width * 0.05f)
        {
            tracking = false;
            control.SwitchLanes(dx > 0);
        }
    }

    void TouchUp()
    {
        tracking = false;
    }
}
