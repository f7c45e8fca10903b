/*
 * Each object deactivates itself in Awake and joins a shared waiting list. Wait activates every
 * waiting object whose z is below the player's z plus its apperDist. For example, a player at z 10
 * with apperDist 5 activates objects below z 15.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaitScript : MonoBehaviour
{

    public float apperDist = 5.0f;

    static List<WaitScript> waitList = new List<WaitScript>();
	void Awake(){
        gameObject.SetActive(false);
		waitList.Add(this);
	}

	void OnDestroy(){
		waitList.Remove(this);
	}

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	}
    
    public void ExitWaiting(){
        gameObject.SetActive(true);
        waitList.Remove(this);
    }

    public static void Wait(float playerPosZ){
        for (int i = 0; i < waitList.Count; i++)
        {
            var wait = waitList[i];
            if (playerPosZ + wait.apperDist > wait.transform.position.z){
                wait.ExitWaiting();
                // ExitWaiting removes the current entry, so the next one shifts into index i and
                // must be checked again.
                i--;
            }
        }
    }
}
