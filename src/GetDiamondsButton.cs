using UnityEngine;

/// <summary>
/// On touch, calls the GetDiamondsOverlay method named by methodToCall ("DiamondForGold" or
/// "Close").
/// </summary>
public class GetDiamondsButton : MonoBehaviour
{
    public GetDiamondsOverlay overlay;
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
        overlay.Invoke(methodToCall, 0);
    }
}
