using UnityEngine;

/// <summary>
/// Which of the seven tracks were finished, kept in PlayerPrefs under "Achievements" as one
/// character a track ('1' finished). GameContent.Save flushes PlayerPrefs after Save.
/// </summary>
public static class AchievementMenu
{
    static bool[] finished = new bool[GameContent.levelsCount];

    public static void New()
    {
        finished = new bool[GameContent.levelsCount];
    }

    public static void Load()
    {
        finished = System.Array.ConvertAll<char, bool>(PlayerPrefs.GetString("Achievements", "0000000").ToCharArray(),
        delegate(char c)
        {
            return c == '1';
        });
    }

    public static void Save()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        foreach (bool f in finished)
        {
            sb.Append(f ? 1 : 0);
        }
        PlayerPrefs.SetString("Achievements", sb.ToString());
    }

    /// <summary>
    /// track is zero-based, 0 to 6.
    /// </summary>
    public static void FinishedTrack(int track)
    {
        finished[track] = true;
        Debug.Log("[Achievements] Finished track " + (track + 1));
    }
}
