/*
 * Touch-down calls the GameController method named by methodToCall through Invoke, so private
 * methods are reachable.
 */
using UnityEngine;

public class GameUIButton : MonoBehaviour
{
    public GameController control;
    public string methodToCall;

    void Awake()
    {
        enabled = false;
    }

    void OnTouchDown()
    {
        TouchDown();
    }

    void TouchDown()
    {
        control.Invoke(methodToCall, 0);
    }
}
