using UnityEngine;

/// <summary>
/// The game menu: top bar with the player's currencies, and back to the main menu.
/// </summary>
public class GameMenuController : MonoBehaviour
{
    public TextMesh goldTM, diamondTM, appleTM, coconutTM;

    SceneFade fader;

    void Awake()
    {
        fader = GetComponent<SceneFade>();
    }

    void Start()
    {
        UpdateTopBar();
    }

    public void UpdateTopBar()
    {
        goldTM.text = GameContent.gold.ToString();
        diamondTM.text = GameContent.diamonds.ToString();
        appleTM.text = GameContent.food.ToString();
        coconutTM.text = GameContent.coconuts.ToString();
    }

    public void BackAction()
    {
        fader.FadeOutAndLoad("MainMenu");
    }
}
