/*
 * Start records the distance from each node to the next one, disables the Animator and shifts the
 * first node by a fixed local offset.
 */
using UnityEngine;

public class SnakeCtrl : MonoBehaviour
{

  public Transform[] nodes;
  public float[] distances;

  // Use this for initialization
  void Start()
  {
    // The array has one entry per node, and the last entry stays 0 because the last node has no
    // next node.
    distances = new float[nodes.Length];
    for (int i = 0; i < nodes.Length - 1; i++)
    {
      float distance = (nodes[i+1].position - nodes[i].position).magnitude;
      print(distance);
      distances[i] = distance;
    }
    GetComponent<Animator>().enabled = false;
    nodes[0].localPosition += new Vector3(-1, -2, 0);
  }
  
  // Update is called once per frame
  void Update()
  {
    for (int i = 1;i < 2; i++)
    {
      Vector3 dirPoint = (nodes[i - 1].localPosition);
      Vector3 dir = dirPoint - nodes[i].localPosition;
    }
  }
}
