/*
 * Spawns a shot from shotPref ahead of this object and aims it at the current player. It gives the
 * shot its speed, homing limit and fade time, then returns it. It returns null when shooting is
 * disabled or the game is over.
 */
using UnityEngine;

public class ShootBehaviour : MonoBehaviour
{
  public Enemy enemyScript;
  public GameObject shotPref;
  public bool shootEnabled = true;
  public float shotSpeed = 6.0f;
  public float homingTimeLimit = 1.0f;
  public float varnishTime = 4.0f;
  public Vector3 startOffset = new Vector3(0, 0, 1.5f);
  

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

  public virtual void OnEnter()
  {

  }

  public Shot Shoot()
  {
    if (!(shootEnabled))
      return null;
    
    if (!enemyScript)
		{
      enemyScript = GetComponent<Enemy>();
		}

    if (GameManger.instance.isGameOver)
      return null;
    
    // The offset is rotated into this object's facing, so the default (0, 0, 1.5) means 1.5 units
    // ahead.
    Vector3 offset = transform.rotation * startOffset;
    GameObject shot = Instantiate(shotPref, transform.position + offset, Quaternion.LookRotation(transform.rotation * Vector3.forward)) as GameObject;
    shot.transform.parent = transform.parent;
    GameObject target = GameManger.instance.currentPc.gameObject;
    Shot s = shot.GetComponent<Shot>();    
    s.targetEnemy = target;
    // The player group becomes the final parent, replacing the assignment above, so the shot moves
    // in that group's frame.
    shot.transform.parent = GameManger.instance.currentPlayerGroup.transform;
    shot.rigidbody.velocity = s.firstVel = transform.forward * shotSpeed;
    s.homingTimeLimit = homingTimeLimit;
    s.RegistVarnish(varnishTime);
    AudioManager.instance.PlaySE(3, 0, 1f, 1f);
    return s;
  }
}
