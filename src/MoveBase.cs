using UnityEngine;

/// <summary>
/// An enemy's entry move, its exit point, and the kill times that rate a kill Quick or Sonic.
/// </summary>
public class MoveBase : MonoBehaviour
{
  public Vector3 entryOffset;
  public float entryTime = 1.0f;
  public Vector3 exitPoint;
  public float fastTime = 5.0f;
  public float veryFastTime = 3.0f;

  // Comes in from its place plus entryOffset to its place.
  public virtual void ExecuteEntry()
  {
    Vector3 place = transform.localPosition;
    transform.localPosition = place + entryOffset;
    iTween.MoveTo(gameObject, iTween.Hash("position", place, "islocal", true, "time", entryTime));
  }

  public void Stop()
  {
    iTween.Stop(gameObject);
  }

  public Vector3 GetExitPoint()
  {
    return exitPoint;
  }

  public float GetFastTime()
  {
    return fastTime;
  }

  public float GetVeryFastTime()
  {
    return veryFastTime;
  }
}
