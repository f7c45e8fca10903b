/*
 * Rotates the anchor about local y by degree over span seconds, once, after startDelay.
 */
using UnityEngine;

//おみくじ回転用コンポーネント（回転するオブジェクトの子要素にアタッチ）
public class MoveRotate : MoveBehaviour
{
  public float degree = 0.3f;
  
	void Start ()
	{	  
      Init();
      iTween.RotateBy(anchor, iTween.Hash( "y", degree, "time", span, "islocal", true, "delay", startDelay,
      "easetype", ease));
	}

	void Update ()
	{
	}
}
