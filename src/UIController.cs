using UnityEngine;

/// <summary>
/// Root of the level UI prefab that GameController loads for the screen ratio. A prefab cannot
/// point at scene objects, so Init hands the controller to the UI's buttons.
/// </summary>
public class UIController : MonoBehaviour
{
    public SceneFade fader;
    public TextMesh goldTM, diamondTM, healthTM, coconutTM;
    public ProgressBar progressBar;
    public ReadyOverlay readyOverlay;
    public EndOverlay endOverlay;
    public GameObject reviveOverlay;
    public WinOverlay winOverlay;
    public MTouchMCamController touchControl;
    public GameObject pauseOverlay;
    public InsufficientNotice insufficientCoconuts, insufficientGold;
    public GameObject upgradeOverlay;
    public GameObject getDiamondsOverlay;

    /// <summary>
    /// Every GameUIButton and SwipeArea under the UI, inactive overlays included, gets gc.
    /// </summary>
    public void Init(GameController gc)
    {
        foreach (GameUIButton button in GetComponentsInChildren<GameUIButton>(true))
        {
            button.control = gc;
        }
        foreach (SwipeArea area in GetComponentsInChildren<SwipeArea>(true))
        {
            area.control = gc;
        }
    }
}
