using UnityEngine;

public class CourceRot : MonoBehaviour
{

  public GameObject cource;
  
  // Use this for initialization
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {
    Vector3 euler = cource.transform.rotation.eulerAngles;
    // Applies the opposite of each Euler angle of cource's rotation in turn.
    transform.localRotation = Quaternion.Euler(-euler.x, -euler.y, -euler.z);
  }
}
