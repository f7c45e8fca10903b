using UnityEngine;

/// <summary>
/// The game's texts, in Japanese or English by the system's language.
/// </summary>
public class GameUtil
{
  public enum TextId { TUTORIAL_TIME_LIMIT, TUTORIAL_TIME_LIMIT_TITLE }

  // A row a TextId: English, then Japanese.
  static readonly string[,] texts =
  {
    { "Time is running out! Shoot enemies fast: the faster they fall, the more time and stars you earn.",
      "時間が減っていきます！敵を素早く倒すほど、残り時間とスターが多くもらえます。" },
    { "Time Limit", "制限時間" },
  };

  public static string GetLocalizedText(TextId id)
  {
    return texts[(int)id, Application.systemLanguage == SystemLanguage.Japanese ? 1 : 0];
  }
}
