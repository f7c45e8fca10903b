/*
 * Reuses copies of prefabs. Release hides an object and files it as free. GetGameObject hands back
 * a free copy of the same prefab, or makes a new one, then places and activates it. prefabOf
 * records which prefab each copy came from.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps released copies of prefabs hidden and hands them out again.
/// </summary>
public class ObjectPool : MonoBehaviour
{
  static ObjectPool _instance;
  public static ObjectPool instance
  {
    get
    {
      if (_instance == null)
      {
        _instance = FindObjectOfType<ObjectPool>();
      }
      return _instance;
    }
  }

  List<GameObject> released = new List<GameObject>();
  Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

  public GameObject GetGameObject(GameObject prefab, Vector3 position, Quaternion rotation)
  {
    GameObject obj = released.Find(r => prefabOf[r] == prefab);
    if (obj == null)
    {
      obj = Instantiate(prefab) as GameObject;
      prefabOf[obj] = prefab;
    }
    // A fresh copy was never in the list, so this remove simply finds nothing for it.
    released.Remove(obj);
    obj.transform.position = position;
    obj.transform.rotation = rotation;
    obj.SetActive(true);
    return obj;
  }

  public void Release(GameObject obj)
  {
    obj.SetActive(false);
    released.Add(obj);
  }
}
