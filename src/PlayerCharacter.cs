using UnityEngine;

/// <summary>
/// The player on the rail; touching an obstacle costs remaining time.
/// </summary>
public class PlayerCharacter : MonoBehaviour
{
  public bool controlable = true;
  public float damageTime = 3.0f;

  public void TakeDamage(Obstacle obstacle)
  {
    GameManger.instance.AddRemainTime(-damageTime);
  }
}
