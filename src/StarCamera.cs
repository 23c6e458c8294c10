using UnityEngine;

public class StarCamera : MonoBehaviour {
  public float scale;
  
  // Use this for initialization
  void Start () {
	
  }
  
  // Update is called once per frame
  void LateUpdate () {
    Vector3 pos = Camera.main.transform.position;
    // Dividing by scale moves the starfield slower than the camera; a scale of 2 turns camera x
    // 100 into x 50.
    transform.position = new Vector3( pos.x / scale, pos.y / scale, transform.position.z);  
  }
}
