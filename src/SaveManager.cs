using UnityEngine;

/// <summary>
/// Saves the game's flags in PlayerPrefs.
/// </summary>
public class SaveManager
{
  public enum GameFlag { NONE, TutorialTimeLimit }

  public static bool GetGameFlag(GameFlag flag)
  {
    return PlayerPrefs.GetInt(flag.ToString()) == 1;
  }

  public static void SetGameFlag(GameFlag flag)
  {
    PlayerPrefs.SetInt(flag.ToString(), 1);
    PlayerPrefs.Save();
  }
}
