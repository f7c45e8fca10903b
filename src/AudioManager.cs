/*
 * Plays a sound effect by loading one of seClips into the AudioSource picked as the channel. A new
 * sound on a busy channel cuts off the one already playing there.
 */
using UnityEngine;

/// <summary>
/// Plays sound effects, one AudioSource a channel.
/// </summary>
public class AudioManager : MonoBehaviour
{
  static AudioManager _instance;
  public static AudioManager instance
  {
    get
    {
      if (_instance == null)
      {
        _instance = FindObjectOfType<AudioManager>();
      }
      return _instance;
    }
  }

  public AudioClip[] seClips;
  public AudioSource[] seSources;

  public void PlaySE(int index, int channel, float volume, float pitch)
  {
    AudioSource source = seSources[channel];
    source.clip = seClips[index];
    source.volume = volume;
    source.pitch = pitch;
    source.Play();
  }
}
