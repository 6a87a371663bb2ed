using UnityEngine;

/// <summary>
/// Results screen of a run; its buttons are GameUIButtons.
/// </summary>
public class EndOverlay : MonoBehaviour
{
    public TextMesh coinsTM, diamondsTM, healthTM, timeTM;

    /// <summary>
    /// Shows the overlay with health as "N%" and the time as m:ss.
    /// </summary>
    public void InitEnd(int coins, int diamonds, int health, int seconds)
    {
        gameObject.SetActive(true);
        coinsTM.text = coins.ToString();
        diamondsTM.text = diamonds.ToString();
        healthTM.text = health + "%";
        timeTM.text = (seconds / 60) + ":" + (seconds % 60).ToString("00");
    }
}
