using UnityEngine;

/// <summary>
/// A dialog with a title, a text and an OK button, which tells closeHandlerObj when it closes.
/// </summary>
public class TutorialDialog : MonoBehaviour
{
  public GameObject closeHandlerObj;
  public string closeHandlerName;
  public string title;
  public string body;

  public void Open(string body, string title)
  {
    this.body = body;
    this.title = title;
    print(title);
    print(body);
    gameObject.SetActive(true);
  }

  // The OK button's handler.
  public void Close()
  {
    gameObject.SetActive(false);
    closeHandlerObj.SendMessage(closeHandlerName);
  }
}
