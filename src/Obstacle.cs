/*
 * Damages the player character whenever an object tagged Player touches this; collisions are
 * routed to the trigger handler.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
		// Use this for initialization
		void Start ()
		{
	
		}

	void OnCollisionEnter(Collision c){
		OnTriggerEnter(c.collider);
	}
	
  void OnTriggerEnter(Collider c){
    if (c.gameObject.CompareTag ("Player")) {
      GameManger.instance.currentPc.TakeDamage (this);
    }
  }
}
