using UnityEngine;

/// <summary>
/// The label that shows how fast a kill was.
/// </summary>
public class FeedBackLabel : MonoBehaviour
{
  // Plus one, the value indexes Enemy.gainStars.
  public enum Evaluate { Normal = -1, Quick, Sonic }
  public static bool isAdministeredByObjectPool = false;
  public Evaluate evaluate;

  public void SetTexture(Evaluate evaluate)
  {
    this.evaluate = evaluate;
  }

  public void DestroyObject(float t)
  {
    if (isAdministeredByObjectPool)
      Invoke("Release", t);
    else
      Destroy(gameObject, t);
  }

  void Release()
  {
    ObjectPool.instance.Release(gameObject);
  }
}
