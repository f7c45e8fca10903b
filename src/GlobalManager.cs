using UnityEngine;

/// <summary>
/// Holds what lasts across scenes: the level being played.
/// </summary>
public class GlobalManager : MonoBehaviour
{
  static GlobalManager _instance;
  public static GlobalManager instance
  {
    get
    {
      if (_instance == null)
      {
        _instance = FindObjectOfType<GlobalManager>();
      }
      return _instance;
    }
  }

  public int levelId = 1;
}
