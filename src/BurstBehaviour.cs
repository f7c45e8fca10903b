using UnityEngine;

/// <summary>
/// Bursts as an enemy leaves the stage.
/// </summary>
public class BurstBehaviour : MonoBehaviour
{
  public GameObject burstEffect;

  public void OnExit(float delay)
  {
    Invoke("Burst", delay);
  }

  void Burst()
  {
    Destroy(EffectPanel.instance.AddEffect(burstEffect, transform.position, false), 1.0f);
  }
}
