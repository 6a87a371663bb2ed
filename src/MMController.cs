using UnityEngine;

/// <summary>
/// The main menu's panels; one shows at a time.
/// </summary>
public class MMController : MonoBehaviour
{
    public GameObject[] panels;

    /// <summary>
    /// Shows the panel named panel and hides the others.
    /// </summary>
    public void SwitchTo(string panel)
    {
        foreach (GameObject p in panels)
        {
            p.SetActive(p.name == panel);
        }
    }
}
