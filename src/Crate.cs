using UnityEngine;

public class Crate : MonoBehaviour {
	
	public Item item;
	public AudioSource onPickup;
	
	/// <summary>
	/// The crate stays alive until the pickup sound finishes. Destroying it at once would cut the
	/// sound off.
	/// </summary>
	private bool shouldDestroy = false;

	void OnTriggerEnter(Collider c) {
		Ship otherShip = c.gameObject.GetComponent<Ship>();
		// Only the player picks up crates, and each crate once. A full hold leaves the crate in place.
		if ( otherShip != null && otherShip.IsPlayer() && !shouldDestroy) {
			bool success = otherShip.AddToCargo(this);
			if ( success) {
				shouldDestroy = true;
				
				SpaceSceneManager ssm = SpaceSceneManager.GetCurrentLevel(false);
				// The crate leaves the level list and is hidden at once, so it cannot be picked up
				// again or shown on radar while the sound plays.
				ssm.RemoveCrate(this);
				gameObject.GetComponent<MeshRenderer>().enabled = false;
				
				onPickup.Play();
			}
		}
	}
	
	void Update () {
		if ( shouldDestroy && !onPickup.isPlaying) {
			Destroy(this.gameObject);
		}
	}
}
