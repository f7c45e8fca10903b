/// <summary>
/// What each level holds.
/// </summary>
public class LevelSetting
{
  // The flag of the level's tutorial; NONE for a level without one.
  public static SaveManager.GameFlag GetTutorialFlagKey(int levelId)
  {
    return levelId == 1 ? SaveManager.GameFlag.TutorialTimeLimit : SaveManager.GameFlag.NONE;
  }
}
