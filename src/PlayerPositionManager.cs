using UnityEngine;

/// <summary>
/// The selected level, kept as PlayerPrefs "SelectedLevel" where the gameplay scripts read it.
/// </summary>
public class PlayerPositionManager
{
    public static int currentLevel
    {
        get { return PlayerPrefs.GetInt("SelectedLevel"); }
        set { PlayerPrefs.SetInt("SelectedLevel", value); }
    }
}
