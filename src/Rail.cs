using UnityEngine;

/// <summary>
/// Moves the player group through the rail's points and clears the game at the last one.
/// </summary>
public class Rail : MonoBehaviour
{
  public GameObject[] points;
  public float speed = 5.0f;
  public bool isGameClear;
  bool playing;
  int nextPoint;

  public void StartPlay()
  {
    GameManger.instance.currentPlayerGroup.transform.position = points[0].transform.position;
    nextPoint = 1;
    playing = true;
  }

  void Update()
  {
    if (!playing || GameManger.instance.isGameOver)
      return;
    Transform playerGroup = GameManger.instance.currentPlayerGroup.transform;
    if (nextPoint < points.Length)
    {
      Vector3 toNext = points[nextPoint].transform.position - playerGroup.position;
      float step = speed * Time.deltaTime;
      if (toNext.magnitude <= step)
      {
        playerGroup.position = points[nextPoint].transform.position;
        nextPoint++;
      }
      else
      {
        playerGroup.position += toNext.normalized * step;
      }
    }
    // Objects waiting ahead appear as the player comes near.
    WaitScript.Wait(GameManger.instance.currentPc.transform.position.z);
    if (nextPoint >= points.Length)
      ForceToGameClear();
  }

  public void ForceToGameClear()
  {
    playing = false;
    isGameClear = true;
    GameManger.instance.enableControl = false;
  }
}
