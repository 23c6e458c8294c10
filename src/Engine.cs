/*
 * Each fitted engine adds a forward velocity change to its owning ship on every physics step while
 * the ship's engines are on, then clamps the speed. Start begins with the exhaust and sound off.
 */
using UnityEngine;

public class Engine : MonoBehaviour {
	public Ship owner;
	public ParticleSystem exhaust;
	public float force;
	public AudioSource sound;
	
	// Use this for initialization
	void Start () {
		StopEngine();

	}
	
	public void StartEngine() {
		exhaust.enableEmission = true;
		sound.Play();
	}
	
	public void StopEngine() {
		exhaust.enableEmission = false;
		sound.Stop();
	}
	
	void FixedUpdate () {
		if ( owner.AreEnginesOn()) {
			owner.rigidbody.AddRelativeForce(new Vector3(0, force, 0), ForceMode.VelocityChange);
			owner.CapToSpeedLimit();
		}
	}
}
