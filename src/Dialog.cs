/*
 * Gives access to the scene's dialogs: GetSpecialDialog returns the TutorialDialog found on the
 * specialDialogs entry at index i.
 */
using UnityEngine;

/// <summary>
/// Holds the game's dialogs.
/// </summary>
public class Dialog : MonoBehaviour
{
  static Dialog _instance;
  public static Dialog instance
  {
    get
    {
      if (_instance == null)
      {
        _instance = FindObjectOfType<Dialog>();
      }
      return _instance;
    }
  }

  public GameObject[] specialDialogs;

  public TutorialDialog GetSpecialDialog(int i)
  {
    return specialDialogs[i].GetComponent<TutorialDialog>();
  }
}
