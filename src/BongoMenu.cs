using UnityEngine;

/// <summary>
/// The bongo scene; back returns to the game menu.
/// </summary>
public class BongoMenu : MonoBehaviour
{
    SceneFade fader;

    void Awake()
    {
        fader = GetComponent<SceneFade>();
    }

    void BackToMenuAction()
    {
        fader.FadeOutAndLoad("GameMenu");
    }
}
