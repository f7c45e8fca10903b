using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the player's parts, the remaining time and the enemies on stage, and ends the game when
/// the remaining time runs out.
/// </summary>
public class GameManger : MonoBehaviour
{
  static GameManger _instance;
  public static GameManger instance
  {
    get
    {
      if (_instance == null)
      {
        _instance = FindObjectOfType<GameManger>();
      }
      return _instance;
    }
  }

  public PlayerCharacter currentPc;
  public GameObject currentPlayerGroup;
  public Rail currentRail;
  public bool enableControl;
  public bool isGameOver;
  public float remainTime = 20.0f;
  // Seconds gained by a kill of each rating, and by a kill with no shot.
  public float Time_Sonic = 3.0f;
  public float Time_Quick = 2.0f;
  public float Time_Normal = 1.0f;
  public float Time_Spike = 1.0f;
  List<Enemy> enemies = new List<Enemy>();

  public void AddRemainTime(float t)
  {
    remainTime += t;
  }

  public void RegisterEnemy(Enemy enemy)
  {
    if (!enemies.Contains(enemy))
      enemies.Add(enemy);
  }

  public void UnregisterEnemy(Enemy enemy)
  {
    enemies.Remove(enemy);
  }

  void Update()
  {
    if (!enableControl || isGameOver)
      return;
    remainTime -= Time.deltaTime;
    if (remainTime > 0)
      return;
    // Time is up: every enemy on stage attacks.
    remainTime = 0;
    isGameOver = true;
    enableControl = false;
    foreach (var enemy in enemies.ToArray())
    {
      if (enemy)
        enemy.OnGameOver();
    }
  }
}
