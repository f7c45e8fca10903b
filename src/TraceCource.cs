/*
 * Follows cource with a lag of delayFrame frames. Each Update pushes the current pose into history
 * arrays, places this object at the oldest stored position, raised 0.5 units along that past up
 * direction, and turns it to look at cource's current position.
 */
using UnityEngine;

public class TraceCource : MonoBehaviour
{
  public GameObject cource;
  private Vector3[] positionHistory;
  private Quaternion[] rotationHistory;
  public int delayFrame = 100;
  // Use this for initialization
  void Start()
  {
    // Filling the history with the starting pose means the lagged position is valid from the first
    // frame.
    positionHistory = new Vector3[delayFrame];
    for (int i = 0; i < positionHistory.Length; i++)
    {
      positionHistory[i] = cource.transform.position;
    }
    rotationHistory = new Quaternion[delayFrame];
    for (int i = 0; i < rotationHistory.Length; i++)
    {
      rotationHistory[i] = cource.transform.rotation;
    }
  }

  // Update is called once per frame
  void Update()
  {
    // Shifting from the end toward the front keeps each older entry from being overwritten before
    // it is copied.
    for (int i = positionHistory.Length - 2; i >= 0; i--)
    {
      positionHistory[i + 1] = positionHistory[i];
    }
    positionHistory[0] = cource.transform.position;
    for (int i = rotationHistory.Length - 2; i >= 0; i--)
    {
      rotationHistory[i + 1] = rotationHistory[i];
    }
    rotationHistory[0] = cource.transform.rotation;
    // Time.frameCount counts frames since the application started, so tracking begins once that
    // count reaches delayFrame.
    if (Time.frameCount < delayFrame)
    {
      return;
    }
    transform.position = positionHistory[positionHistory.Length - 1];
    transform.position += rotationHistory[positionHistory.Length - 1] * Vector3.up * 0.5f;
    transform.LookAt(cource.transform.position);
  }
}
