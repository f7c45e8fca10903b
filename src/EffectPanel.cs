/*
 * Spawns effect objects, either as fresh copies or taken from ObjectPool. Fresh copies are
 * destroyed a second later. A star effect appears only after its delay, through a coroutine.
 * starCount rises only when a star actually appears, so a count read earlier misses stars still
 * waiting.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Shows effects: feedback labels, the wrong-target effect and the stars a kill gives, which it
/// counts.
/// </summary>
public class EffectPanel : MonoBehaviour
{
  static EffectPanel _instance;
  public static EffectPanel instance
  {
    get
    {
      if (_instance == null)
      {
        _instance = FindObjectOfType<EffectPanel>();
      }
      return _instance;
    }
  }

  public GameObject feedbackPreafb;
  public GameObject starEffectPrefab;
  public GameObject wrongEffectPrefab;
  public int starCount;

  /// <summary>
  /// A pooled object is not destroyed here, so whoever asked for it must hand it back with
  /// ObjectPool.Release.
  /// </summary>
  public GameObject AddEffect(GameObject prefab, Vector3 position, bool fromPool)
  {
    if (fromPool)
      return ObjectPool.instance.GetGameObject(prefab, position, Quaternion.identity);
    return Instantiate(prefab, position, Quaternion.identity) as GameObject;
  }

  public void WrongEffect(Vector3 position)
  {
    Destroy(AddEffect(wrongEffectPrefab, position, false), 1.0f);
  }

  public void AddStarEffect(Vector3 position, float delay)
  {
    StartCoroutine(StarEffect(position, delay));
  }

  IEnumerator StarEffect(Vector3 position, float delay)
  {
    yield return new WaitForSeconds(delay);
    Destroy(AddEffect(starEffectPrefab, position, false), 1.0f);
    // Because this runs after the wait, a star whose coroutine stops early is shown and counted
    // never.
    starCount++;
  }
}
