using UnityEngine;

/// <summary>
/// Plays its sound on spawn. Nothing here destroys the object.
/// </summary>
public class Explosion : MonoBehaviour {

public AudioSource explosionSound;

	// Use this for initialization
	void Start () {
		// explosionSound must be assigned on the prefab.
		explosionSound.Play();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
