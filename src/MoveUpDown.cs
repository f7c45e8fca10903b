/*
 * Moves the anchor up and down by degree in local y, ping-ponging with span seconds per leg.
 */
using UnityEngine;
 
//上下動用コンポーネント
public class MoveUpDown : MoveBehaviour
{
  public float degree = 2.0f;
  
	
	void Start ()
	{	  
    Init();
    

      iTween.MoveBy (anchor, iTween.Hash ("y", degree,
      	"time", span, "islocal", true, "delay", startDelay,
      	"easetype", ease, "looptype", iTween.LoopType.pingPong));
	
	}

	// Update is called once per frame
	void Update ()
	{
	}
}
