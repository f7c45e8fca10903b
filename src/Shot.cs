using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A shot, the player's or an enemy's: homes on its target for homingTimeLimit seconds and vanishes
/// when told.
/// </summary>
public class Shot : MonoBehaviour
{
  public float damage = 1.0f;
  public bool enemyHitContinusCheck;
  public List<FeedBackLabel> feedbackLabels = new List<FeedBackLabel>();
  public GameObject targetEnemy;
  public Vector3 firstVel;
  public float homingTimeLimit;
  float startTime;

  void Start()
  {
    startTime = Time.time;
  }

  void Update()
  {
    // Turns toward the target at the speed it was fired with.
    if (targetEnemy && Time.time - startTime < homingTimeLimit)
    {
      rigidbody.velocity = (targetEnemy.transform.position - transform.position).normalized * firstVel.magnitude;
    }
  }

  public void RegistVarnish(float t)
  {
    Invoke("Varnish", t);
  }

  public void Varnish()
  {
    Destroy(gameObject);
  }
}
