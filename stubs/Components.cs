// Stand-in for the Unity engine's components and services that the scripts use: plain state only,
// with no physics, rendering or sound output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
  public class Animator : Behaviour
  {
    // The names of the triggers set, in order.
    public List<string> triggers = new List<string>();
    public void SetTrigger(string name) => triggers.Add(name);
  }

  public class Collider : Behaviour { }

  public class Collision
  {
    public Collider collider;
  }

  public enum ForceMode { VelocityChange }

  public class Rigidbody : Component
  {
    public Vector3 velocity;
    public bool useGravity;

    // A velocity change takes effect at once.
    public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
  }

  public class ParticleSystem : Component
  {
    public float startSpeed = 5.0f;
    public bool enableEmission = true;
  }

  public class SkinnedMeshRenderer : Behaviour { }

  public class Camera : Behaviour
  {
    public static Camera main =>
      EngineLoop.objects.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera")).Select(g => g.GetComponent<Camera>()).FirstOrDefault();
  }

  public class AudioClip : Object { }

  public class AudioSource : Behaviour
  {
    public AudioClip clip;
    public float volume = 1.0f;
    public float pitch = 1.0f;
    public void Play() { }
  }

  // Kept in a small file in the working folder, so saved values last from one run to the next.
  public static class PlayerPrefs
  {
    const string FileName = "PlayerPrefs.txt";
    static Dictionary<string, int> values;

    static Dictionary<string, int> Values => values ??= File.Exists(FileName)
      ? File.ReadAllLines(FileName).Select(line => line.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
      : new Dictionary<string, int>();

    public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int value) ? value : defaultValue;
    public static void SetInt(string key, int value) => Values[key] = value;
    public static void Save() => File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));

    public static void DeleteAll()
    {
      Values.Clear();
      Save();
    }
  }

  public enum SystemLanguage { English, Japanese, Unknown }

  public static class Application
  {
    public static SystemLanguage systemLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName switch
    {
      "ja" => SystemLanguage.Japanese,
      "en" => SystemLanguage.English,
      _ => SystemLanguage.Unknown,
    };
  }

  public class WaitForSeconds
  {
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
  }

  public class SerializeField : Attribute { }

  public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
