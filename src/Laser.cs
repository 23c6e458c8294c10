using UnityEngine;

public class Laser : MonoBehaviour {

	public Ship owner;
	
	public ParticleEmitter bulletEmitter;
	
	public int damage;
	
	public AudioSource sound;
	
	/// <summary>
	/// Tracks the firing state separately from the emitter so callers can query it.
	/// </summary>
	private bool m_isFiring;
	
	void Awake () {
		// The emitter is silenced in Awake, before anything can call SetIsFiring.
		bulletEmitter.emit = false;
	}
	
	public void SetIsFiring(bool isFiring) {
		m_isFiring = isFiring;
		bulletEmitter.emit = isFiring;
		if ( isFiring) sound.Play();
		else sound.Stop();
	}
	
	public bool IsFiring() {
		return m_isFiring;
	}
	
	void FixedUpdate () {
	
		// Particles inherit the ship's velocity plus 10 along its up axis, the way it faces. z is
		// zeroed to keep shots on the play plane.
		Vector3 fwd = owner.transform.up * 10;
	
		Vector3 newVel = owner.rigidbody.velocity;
		
		newVel += fwd;
		newVel.z = 0;
		bulletEmitter.worldVelocity = newVel;
	}
	
	
	
}
