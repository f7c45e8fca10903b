using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A wave of enemies: starts their appearance, counts them down as they die, and goes when none is
/// left.
/// </summary>
public class EnemyGroup : MonoBehaviour
{
  int enemyRemain;
  bool initialized = false;

  // Runs once, from Start or from the first sub enemy's Init, whichever comes first.
  public void Init()
  {
    if (initialized)
      return;
    initialized = true;
    // Wrong targets are not counted; sub enemies add themselves with IncrementEnemyRemain.
    foreach (var enemy in GetTopEnemies())
    {
      if (!enemy.isWrongTarget)
        enemyRemain++;
    }
  }

  public void IncrementEnemyRemain()
  {
    enemyRemain++;
  }

  public void OnEnemyDie()
  {
    enemyRemain--;
    if (enemyRemain <= 0)
      Destroy(gameObject);
  }

  void Start()
  {
    Init();
    foreach (var enemy in GetTopEnemies())
    {
      StartCoroutine(enemy.Appear());
    }
  }

  // The group's enemies that no other Enemy holds; each parent starts its children's Appear.
  List<Enemy> GetTopEnemies()
  {
    var top = new List<Enemy>();
    foreach (var enemy in GetComponentsInChildren<Enemy>(true))
    {
      if (!enemy.transform.parent.GetComponentInParent<Enemy>())
        top.Add(enemy);
    }
    return top;
  }
}
