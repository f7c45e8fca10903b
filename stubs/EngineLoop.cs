// Stand-in for the Unity player's frame loop: what the engine does each frame for the scene's
// objects. The host (the example or a test) delivers physics contacts and taps itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  public static class EngineLoop
  {
    internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
    internal static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
    static readonly List<(MonoBehaviour owner, IEnumerator routine, float due, int frame)> coroutines = new List<(MonoBehaviour, IEnumerator, float, int)>();
    static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

    // One frame: Start and Update, due Invokes, waiting coroutines, rigidbodies, then destroys.
    public static void Step(float deltaTime)
    {
      Time.deltaTime = deltaTime;
      Time.time += deltaTime;
      Time.frameCount++;
      foreach (var behaviour in objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
      {
        if (!behaviour || !behaviour.enabled || !behaviour.gameObject.activeInHierarchy) continue;
        if (!behaviour.started)
        {
          behaviour.started = true;
          Call(behaviour, "Start");
        }
        Call(behaviour, "Update");
      }
      foreach (var invoke in invokes.Where(i => i.due <= Time.time).ToList())
      {
        invokes.Remove(invoke);
        if (invoke.owner) Call(invoke.owner, invoke.method);
      }
      foreach (var coroutine in coroutines.Where(c => c.due <= Time.time && c.frame < Time.frameCount).ToList())
      {
        coroutines.Remove(coroutine);
        // This stub resumes a coroutine even while its object is inactive, whereas Unity stops
        // every coroutine of a GameObject that is deactivated.
        if (coroutine.owner) Resume(coroutine.owner, coroutine.routine);
      }
      foreach (var body in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()))
      {
        if (body.useGravity) body.velocity += new Vector3(0, -9.81f, 0) * deltaTime;
        // Bodies move once a frame by that frame's delta, after Update and without collisions,
        // whereas Unity's physics runs in fixed steps.
        body.transform.position += body.velocity * deltaTime;
      }
      foreach (var destroy in destroys.Where(d => d.due <= Time.time).ToList())
      {
        destroys.Remove(destroy);
        Remove(destroy.obj);
      }
    }

    // Steps at 1/60 s.
    public static void Run(float seconds)
    {
      for (int i = 0; i < Math.Round(seconds * 60); i++) Step(1.0f / 60);
    }

    // Destroys everything and sets Time back to 0.
    public static void Clear()
    {
      foreach (var gameObject in objects.ToList()) Gone(gameObject);
      invokes.Clear();
      destroys.Clear();
      coroutines.Clear();
      Time.time = Time.deltaTime = Time.frameCount = 0;
    }

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
      if (routine.MoveNext())
        coroutines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), Time.frameCount));
    }

    static void Remove(Object obj)
    {
      if (obj is GameObject gameObject)
      {
        gameObject.transform.SetParent(null);
        Gone(gameObject);
      }
      else if (obj is Component component)
      {
        component.destroyed = true;
        component.gameObject.components.Remove(component);
      }
    }

    static void Gone(GameObject gameObject)
    {
      gameObject.destroyed = true;
      objects.Remove(gameObject);
      // No OnDisable is sent before OnDestroy here, whereas Unity disables an active behaviour
      // before destroying it.
      foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => b.awoken)) Call(behaviour, "OnDestroy");
      gameObject.components.ForEach(c => c.destroyed = true);
      gameObject.transform.children.ForEach(c => Gone(c.gameObject));
    }

    // Calls the method of that name declared on the most derived class, private ones included.
    internal static void Call(MonoBehaviour behaviour, string name, object arg = null)
    {
      Type type = behaviour.GetType();
      if (!methods.TryGetValue((type, name), out MethodInfo method))
      {
        for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
          method = t.GetMethod(name, Members | BindingFlags.DeclaredOnly);
        methods[(type, name)] = method;
      }
      object[] args = method?.GetParameters().Length == 1 ? new[] { arg } : null;
      method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
    }
  }
}
