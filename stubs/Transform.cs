// Stand-in for Unity's Transform: a local pose under a parent, and the world pose made from it.
// No scale.
using System.Collections.Generic;

namespace UnityEngine
{
  public class Transform : Component
  {
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    Transform parentTransform;
    internal readonly List<Transform> children = new List<Transform>();

    // Setting the parent keeps the world pose.
    public Transform parent
    {
      get => parentTransform;
      set
      {
        Vector3 p = position;
        Quaternion r = rotation;
        SetParent(value);
        position = p;
        rotation = r;
      }
    }

    internal void SetParent(Transform value)
    {
      parentTransform?.children.Remove(this);
      parentTransform = value;
      value?.children.Add(this);
    }

    public Vector3 position
    {
      get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
      set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
    }

    public Quaternion rotation
    {
      get => parent == null ? localRotation : parent.rotation * localRotation;
      set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    public Vector3 forward => rotation * Vector3.forward;

    public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);

    // A direct child of that name, or null.
    public Transform FindChild(string name) => children.Find(c => c.gameObject.name == name);
  }
}
