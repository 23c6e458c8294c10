/*
 * Runs one ship. In Update, an AI ship hands control to an Aggressive controller, while the
 * player's ship spends or recharges hyper charge and publishes health, hyper and shield fractions
 * to PlayerDataManager. Engine, gun and hyper switches fan out to the fitted components. Laser
 * particles from the other side pass through the shield and then reduce health, and at zero health
 * the ship explodes.
 */
using UnityEngine;


public class Ship : MonoBehaviour {
	
	public Engine[] engines;
	public Laser[] guns;
	
	public Shields shield;
	
	/// <summary>
	/// PlayerController and Aggressive read these flags, so they toggle engines, guns and hyper
	/// only when the state changes.
	/// </summary>
	private bool m_enginesOn;
	private bool m_gunsOn;
	private bool m_hyperOn;
	/// <summary>
	/// This is set when hyper charge runs out. HyperOn refuses to start until RechargeHyper refills
	/// the charge to its maximum.
	/// </summary>
	private bool m_hyperRecharging;
	
	/// <summary>
	/// Guards Explode so that later hits on a dead ship do not explode it again.
	/// </summary>
	private bool dead;
	
	public bool isPlayer;
	
	public float maxHealth;
	public float currentHealth;
	
	public float maxHyperCharge;
	public float hyperCharge;
	public float hyperRegenPerSecond;
	
	public float hyperSpeed;
	public float hyperForce;
	
	public GameObject[] gunPoints;
	public GameObject[] enginePoints;
	public float speedLimit;
	
	public ParticleSystem hyperspeedEmitter;
	public AudioSource hyperspeedSound;
	
	private ShipAI ai;
	public GameObject explosionPrefab;

	public Cargo cargo;

	/// <summary>
	/// Returns true only if the hold accepts the crate; on false, Crate leaves itself in the world.
	/// </summary>
	public bool AddToCargo( Crate c) {
		return cargo.AddCrate(c);
		
	}
	
	// Use this for initialization
	void Start () {
		
		// Every ship gets an Aggressive AI, but only non-player ships run it.
		ai = new Aggressive();
		
		m_enginesOn = false;
		m_gunsOn = false;
		
		currentHealth = maxHealth;
		hyperCharge = maxHyperCharge;
		
		if ( hyperspeedEmitter != null) hyperspeedEmitter.enableEmission = false;
	}
	
	/// <summary>
	/// Adds hyperRegenPerSecond once per frame while hyper is off and clamps to the maximum.
	/// Reaching full charge clears the recharging lockout.
	/// </summary>
	void RechargeHyper() {
		//recharge
		
		hyperCharge += hyperRegenPerSecond;
		if ( hyperCharge > maxHyperCharge) hyperCharge = maxHyperCharge;
		if ( hyperCharge >= maxHyperCharge) m_hyperRecharging = false;
	}
	
	/// <summary>
	/// Each frame with hyper on adds a forward velocity change of hyperForce and costs 1 charge.
	/// For example, a maxHyperCharge of 100 lasts 100 frames; at zero the ship drops out and must
	/// fully recharge.
	/// </summary>
	void UseHyper() {
		rigidbody.AddRelativeForce(new Vector3(0, hyperForce, 0), ForceMode.VelocityChange);
		hyperCharge-= 1f;
		if ( hyperCharge <= 0) {
			hyperCharge = 0;
			HyperOff();
			
			m_hyperRecharging = true;
			
		}
	}
	/// <summary>
	/// Parents the gun to the mount point at the same index and zeroes its offset, so idx must be
	/// valid for both guns and gunPoints.
	/// </summary>
	public void SetGunAtIndex(int idx, Laser g) {
		g.owner = this;
		guns[idx] = g;
		g.transform.parent = gunPoints[idx].transform;
		
		g.transform.localPosition = Vector3.zero;
	}
	
	public void SetEngineAtIndex(int idx, Engine e) {
		e.owner = this;
		engines[idx] = e;
		e.transform.parent = enginePoints[idx].transform;
		e.transform.localPosition = Vector3.zero;
	}
	
	public void SetShield(Shields s) {
		shield = s;
		s.transform.parent = transform;
		s.transform.localPosition = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () {
		if (!IsPlayer()) ai.PerformAI(this);
		else {
			if ( m_hyperOn) UseHyper();
			else {
				RechargeHyper();
			}
			
			PlayerDataManager datamanager = GameObject.FindGameObjectWithTag("pdm").GetComponent<PlayerDataManager>();
			datamanager.hyperPerc = hyperCharge/ maxHyperCharge;
			datamanager.healthPerc = currentHealth / maxHealth;
			if ( shield != null)
			datamanager.shieldsPerc = shield.currentShields / shield.maxShields;
		}
	}
	
	public void FireEngines() {
		m_enginesOn = true;
		foreach ( Engine e in engines) {
			if ( e != null) e.StartEngine();
		}
	}
	
	public void KillEngines() {
		m_enginesOn = false;
		foreach ( Engine e in engines) {
			if ( e != null) e.StopEngine();
		}
	}
	
	public void FireGuns() {
		m_gunsOn = true;
		foreach ( Laser l in guns) {
			if ( l != null) l.SetIsFiring(true);
		}
	}
	
	public void StopGuns() {
		m_gunsOn = false;
		foreach ( Laser l in guns) {
			if ( l != null) l.SetIsFiring(false);
		}
	}
	
	public void HyperOn() {
		if ( m_hyperRecharging) return;
		hyperspeedSound.Play();
		hyperspeedEmitter.enableEmission = true;
		m_hyperOn = true;
	}
	
	public bool IsHyperOn() {
		return m_hyperOn;
	}
	
	public void HyperOff() {
		m_hyperOn = false;
		hyperspeedSound.Stop();
		hyperspeedEmitter.enableEmission = false;
		CapToSpeedLimit();
	}
	
	public bool IsFiring() {
		return m_gunsOn;
	}
	
	public bool AreEnginesOn() {
		return m_enginesOn;
	}
	
	void OnParticleCollision( GameObject bulletEmitter) {
		Laser l = GetOwningGun(bulletEmitter);
		// Damage applies only when the shooter and the target are on different sides, player
		// against pirate.
		if ( l.owner.IsPlayer() != this.IsPlayer()) {
			float dam = l.damage;
			if ( shield != null) {
				// With a shield fitted, health loses only the overflow that AbsorbHit returns.
				dam = shield.AbsorbHit(l.damage);
			}
			currentHealth -= dam;
			if ( currentHealth <= 0) {
				currentHealth = 0;
				Explode();
			}
		}
	}
	
	public bool IsPlayer() {
		return isPlayer;
	}
	
	void Explode() {
		if ( dead) return;
		dead = true;
		SpaceSceneManager ssm = SpaceSceneManager.GetCurrentLevel(false);
	
		GameObject ex = (GameObject) Instantiate(explosionPrefab);
		ex.transform.position = this.transform.position;
		
		
		// A pirate is removed, drops loot and is destroyed. The player's object stays, and the
		// scene manager starts a respawn from its position.
		if (!IsPlayer()) {
			
			ssm.RemovePirate(this);
			
			ssm.DropLootAtPosition(transform.position);
			Destroy( this.gameObject);
			
		}
		else {
			
			ssm.StartRespawn(this.transform.position);
		}
	}
	
	Laser GetOwningGun( GameObject bulletEmitter)  {
		// Expects the colliding particle object to be a child of the Laser's GameObject.
		return bulletEmitter.transform.parent.gameObject.GetComponent<Laser>();
	}
	
	/// <summary>
	/// Scales the velocity down to speedLimit, or to hyperSpeed while hyper is on, and keeps its
	/// direction. It is called after each engine push and when hyper ends.
	/// </summary>
	public void CapToSpeedLimit () {
		float limit = speedLimit;
		if ( m_hyperOn) limit = hyperSpeed;
		Vector3 curVelocity = rigidbody.velocity;
		float mag = curVelocity.magnitude;
		if ( mag > limit) {
			curVelocity = curVelocity.normalized * limit;
			rigidbody.velocity = curVelocity;
		}
	}
}
