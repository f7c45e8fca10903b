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
    // Applies the inverse of cource's rotation.
    transform.localRotation = Quaternion.Inverse(cource.transform.rotation);
  }
}
