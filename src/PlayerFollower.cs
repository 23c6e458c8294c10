/*
 * After each frame's updates, moves the camera over the player and holds it at z -10.
 */
using UnityEngine;
[RequireComponent(typeof(Camera))]
public class PlayerFollower : MonoBehaviour {
	public Ship player;

	void LateUpdate () 
	{
		if ( player != null) transform.localPosition = new Vector3( player.transform.localPosition.x, player.transform.localPosition.y, -10);
	}

}
