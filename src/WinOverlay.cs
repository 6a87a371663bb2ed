using UnityEngine;

/// <summary>
/// Shown when the bongo is caught; its buttons are GameUIButtons.
/// </summary>
public class WinOverlay : MonoBehaviour
{
    public TextMesh coinsTM, bonusTM;
    public GameObject allCoins;

    /// <summary>
    /// allCoins shows only when every coin of the track was collected.
    /// </summary>
    public void Show(int coins, bool allCoinsCollected, int bonusGold)
    {
        gameObject.SetActive(true);
        coinsTM.text = coins.ToString();
        bonusTM.text = "+" + bonusGold;
        allCoins.SetActive(allCoinsCollected);
    }
}
