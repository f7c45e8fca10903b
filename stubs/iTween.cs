// Small replacement for the iTween asset, written from its callers: MoveTo, MoveBy, RotateTo and
// RotateBy on a GameObject, as a component that moves its target frame by frame. Keys: "position"
// or "x"/"y"/"z", "islocal", "time", "delay", "easetype", "looptype", "oncomplete".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
  public enum EaseType { linear, easeInQuint, easeOutQuint }
  public enum LoopType { none, pingPong }

  Hashtable args;
  bool rotate, by, begun;
  Vector3 from, to;
  float elapsed;

  public static Hashtable Hash(params object[] args)
  {
    var hash = new Hashtable();
    for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
    return hash;
  }

  public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, false, false);
  public static void MoveBy(GameObject target, Hashtable args) => Launch(target, args, false, true);
  public static void RotateTo(GameObject target, Hashtable args) => Launch(target, args, true, false);
  // RotateBy's amounts are whole turns.
  public static void RotateBy(GameObject target, Hashtable args) => Launch(target, args, true, true);

  public static void Stop(GameObject target)
  {
    foreach (var tween in target.GetComponents<iTween>()) Destroy(tween);
  }

  static void Launch(GameObject target, Hashtable args, bool rotate, bool by)
  {
    var tween = target.AddComponent<iTween>();
    tween.args = args;
    tween.rotate = rotate;
    tween.by = by;
  }

  T Get<T>(string key, T otherwise) => args.ContainsKey(key) ? (T)Convert.ChangeType(args[key], typeof(T)) : otherwise;

  bool Local => Get("islocal", false);

  Vector3 Pose
  {
    get => rotate ? (Local ? transform.localRotation : transform.rotation).eulerAngles : Local ? transform.localPosition : transform.position;
    set
    {
      if (rotate && Local) transform.localRotation = Quaternion.Euler(value);
      else if (rotate) transform.rotation = Quaternion.Euler(value);
      else if (Local) transform.localPosition = value;
      else transform.position = value;
    }
  }

  void Update()
  {
    elapsed += Time.deltaTime;
    float delay = Get("delay", 0f), time = Get("time", 1f);
    if (elapsed < delay) return;
    if (!begun)
    {
      // The start pose is taken when the delay has passed.
      begun = true;
      from = Pose;
      to = args.ContainsKey("position") ? (Vector3)args["position"] : from;
      float turn = rotate && by ? 360 : 1;
      to.x = Axis("x", to.x, from.x, turn);
      to.y = Axis("y", to.y, from.y, turn);
      to.z = Axis("z", to.z, from.z, turn);
    }
    float t = (elapsed - delay) / time;
    bool pingPong = args["looptype"] is LoopType.pingPong;
    if (pingPong) t = t % 2 > 1 ? 2 - t % 2 : t % 2;
    t = Math.Min(t, 1);
    object ease = args["easetype"];
    float eased = ease is EaseType.easeInQuint ? t * t * t * t * t : ease is EaseType.easeOutQuint ? 1 - MathF.Pow(1 - t, 5) : t;
    Pose = from + (to - from) * eased;
    if (t < 1 || pingPong) return;
    Destroy(this);
    if (args.ContainsKey("oncomplete")) SendMessage((string)args["oncomplete"]);
  }

  // An amount given for one axis: added to the start for By, the end for To.
  float Axis(string key, float end, float start, float turn)
  {
    if (!args.ContainsKey(key)) return end;
    return by ? start + Get(key, 0f) * turn : Get(key, 0f);
  }
}
