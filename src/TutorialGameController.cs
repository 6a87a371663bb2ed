using UnityEngine;

/// <summary>
/// The tutorial scene; back returns to the game menu.
/// </summary>
public class TutorialGameController : MonoBehaviour
{
    SceneFade fader;

    void Awake()
    {
        fader = GetComponent<SceneFade>();
    }

    void BackToMainAction()
    {
        fader.FadeOutAndLoad("GameMenu");
    }
}
