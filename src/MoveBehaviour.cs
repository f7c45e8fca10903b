/*
 * Init picks the object that subclasses animate. A child named MoveAnchor is moved under the
 * player group with this object placed under it. Otherwise the parent is used.
 */
using UnityEngine;

public class MoveBehaviour : MonoBehaviour
{
  protected GameObject anchor;
  
  public float startDelay;
  public float span = 2.0f;
  public iTween.EaseType ease = iTween.EaseType.linear;
  


	void Awake(){
  }

	public void Init(){
		
		Transform tr = transform.FindChild("MoveAnchor");
		if(tr == null){
			anchor = transform.parent.gameObject;
		}
		else{
			anchor = tr.gameObject;
	        anchor.transform.parent = GameManger.instance.currentPlayerGroup.transform;

    	    transform.parent = anchor.transform;
		}
	}
	
	void Start ()
	{
	}

	void Update ()
	{
	}
}
