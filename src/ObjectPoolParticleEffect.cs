using UnityEngine;

/// <summary>
/// A pooled effect that goes back to the ObjectPool after a while.
/// </summary>
public class ObjectPoolParticleEffect : MonoBehaviour
{
  public void ReleaseDelay(float t)
  {
    Invoke("Release", t);
  }

  void Release()
  {
    ObjectPool.instance.Release(gameObject);
  }
}
