// Small replacement for NGUI's UITweener (a paid asset): while enabled, its factor runs from 0 to 1
// over duration.
using System;
using UnityEngine;

public class UITweener : MonoBehaviour
{
  public float duration = 1.0f;
  public float factor;

  public void ResetToBeginning() => factor = 0;
  public void Play() => enabled = true;

  void Update() => factor = Math.Min(1, factor + Time.deltaTime / duration);
}
