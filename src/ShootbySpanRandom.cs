/*
 * Picks a random first-shot delay in Awake, before OnEnter uses it.
 */
using UnityEngine;

public class ShootbySpanRandom : ShootbySpan
{
  public float shootDelayMin;
  public float shootDelayMax;

  void Awake()
  {
    startDelay = Random.Range(shootDelayMin, shootDelayMax);
  }
}
