// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour): plain state, and the lifecycle that EngineLoop drives. No rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public class Object
  {
    [NonSerialized] string objectName;
    [NonSerialized] internal bool destroyed;

    // A component's name is its GameObject's.
    public string name
    {
      get => this is Component c ? c.gameObject.objectName : objectName;
      set => objectName = value;
    }

    static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

    // A destroyed object equals null, as in Unity.
    public static bool operator ==(Object a, Object b) =>
      ReferenceEquals(a, null) || ReferenceEquals(b, null) ? !Alive(a) && !Alive(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => Alive(o);

    // Takes effect at the end of the frame in which t has passed.
    public static void Destroy(Object obj, float t = 0)
    {
      if (obj) EngineLoop.destroys.Add((obj, Time.time + t));
    }

    public static Object Instantiate(Object original)
    {
      var source = (GameObject)original;
      return Instantiate(original, source.transform.position, source.transform.rotation);
    }

    // Copies a GameObject with its children and components; the copy is active.
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
      GameObject copy = Copy((GameObject)original, null);
      copy.transform.position = position;
      copy.transform.rotation = rotation;
      // The root copy is always made active here, whereas Unity keeps the original's active state,
      // so an inactive original gives an inactive clone.
      copy.SetActive(true);
      return copy;
    }

    static GameObject Copy(GameObject original, Transform parent)
    {
      // The copy keeps the original's name, whereas Unity appends "(Clone)" to it.
      var copy = new GameObject(original.name) { tag = original.tag, active = parent != null && original.active };
      copy.transform.SetParent(parent);
      copy.transform.localPosition = original.transform.localPosition;
      copy.transform.localRotation = original.transform.localRotation;
      foreach (var component in original.components.Where(c => !(c is Transform)))
        CopyFields(component, copy.AddComponent(component.GetType()));
      foreach (var child in original.transform.children)
        Copy(child.gameObject, copy.transform);
      return copy;
    }

    /// <summary>
    /// Private fields without SerializeField are copied too, and references into the copied
    /// hierarchy still point at the original's objects. Unity skips such fields and redirects those
    /// references to the matching clones.
    /// </summary>
    static void CopyFields(object from, object to)
    {
      for (var type = from.GetType(); type != null; type = type.BaseType)
        foreach (var field in type.GetFields(EngineLoop.Members | System.Reflection.BindingFlags.DeclaredOnly))
        {
          if (field.IsDefined(typeof(NonSerializedAttribute), false)) continue;
          object value = field.GetValue(from);
          if (value is Array array) value = array.Clone();
          else if (value is IList) value = Activator.CreateInstance(value.GetType(), value);
          field.SetValue(to, value);
        }
    }

    public static T FindObjectOfType<T>() where T : Object =>
      EngineLoop.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
  }

  public class GameObject : Object
  {
    public string tag = "Untagged";
    [NonSerialized] internal readonly List<Component> components = new List<Component>();
    [NonSerialized] internal bool active = true;
    public Transform transform { get; }

    public GameObject(string name = "GameObject")
    {
      this.name = name;
      transform = AddComponent<Transform>();
      EngineLoop.objects.Add(this);
    }

    public bool activeSelf => active;
    public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public Rigidbody rigidbody => GetComponent<Rigidbody>();
    public Collider collider => GetComponent<Collider>();
    public bool CompareTag(string tag) => this.tag == tag;

    public void SetActive(bool value)
    {
      active = value;
      if (activeInHierarchy) Wake();
    }

    // Awake runs once, when the object is first active.
    void Wake()
    {
      foreach (var behaviour in components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
        behaviour.RunAwake();
      foreach (var child in transform.children.ToList())
        if (child.gameObject.activeInHierarchy) child.gameObject.Wake();
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    internal Component AddComponent(Type type)
    {
      var component = (Component)Activator.CreateInstance(type);
      component.owner = this;
      components.Add(component);
      if (component is MonoBehaviour behaviour && activeInHierarchy) behaviour.RunAwake();
      return component;
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();
    public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>().FirstOrDefault();

    public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component =>
      Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();

    IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

    public T GetComponentInParent<T>() where T : Component
    {
      // Inactive objects are searched too, whereas Unity's GetComponentInParent without
      // includeInactive returns only components on active GameObjects.
      T found = GetComponent<T>();
      return found != null || transform.parent == null ? found : transform.parent.GetComponentInParent<T>();
    }

    // Calls the method of that name on each MonoBehaviour of the object.
    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
    {
      // options is ignored, so a missing receiver passes silently, whereas Unity reports an error
      // under RequireReceiver.
      foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
        EngineLoop.Call(behaviour, methodName, value);
    }
  }

  public class Component : Object
  {
    [NonSerialized] internal GameObject owner;
    public GameObject gameObject => owner;
    // As in Unity, a destroyed component's transform can no longer be reached.
    public Transform transform => destroyed ? throw new InvalidOperationException("MissingReferenceException: " + GetType().Name) : owner.transform;
    public Rigidbody rigidbody => owner.rigidbody;
    public Collider collider => owner.collider;
    public T GetComponent<T>() where T : Component => owner.GetComponent<T>();
    public T[] GetComponents<T>() where T : Component => owner.GetComponents<T>();
    public T GetComponentInChildren<T>() where T : Component => owner.GetComponentInChildren<T>();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component => owner.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>() where T : Component => owner.GetComponentInParent<T>();
    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
      owner.SendMessage(methodName, value, options);
  }

  public class Behaviour : Component
  {
    public bool enabled = true;
  }

  public class MonoBehaviour : Behaviour
  {
    [NonSerialized] internal bool awoken, started;

    internal void RunAwake()
    {
      awoken = true;
      EngineLoop.Call(this, "Awake");
    }

    public void Invoke(string methodName, float time) => EngineLoop.invokes.Add((this, methodName, Time.time + time));

    // Runs to its first yield at once.
    public void StartCoroutine(IEnumerator routine) => EngineLoop.Resume(this, routine);

    public static void print(object message) => Console.WriteLine(message);
  }
}
