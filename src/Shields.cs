/*
 * Holds a shield pool that regenerates and absorbs laser damage before health is touched.
 */
using UnityEngine;

public class Shields : MonoBehaviour {

	public float maxShields;
	public float regenRate;
	public float currentShields;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Adds regenRate once per frame, then clamps to maxShields.
		if ( currentShields < maxShields) currentShields += regenRate;
		if ( currentShields > maxShields) currentShields = maxShields;
	}
	
	/// <summary>
	/// Returns the damage left over once the shields reach zero. For example, 5 shields taking 8
	/// damage leaves 0 shields and returns 3.
	/// </summary>
	public float AbsorbHit(float damage) {
		currentShields -= damage;
		Debug.Log("shields at: " + currentShields + " from damage " + damage);
		if ( currentShields < 0) {
			float overflow = currentShields;
				currentShields = 0;
			return -overflow;
		}
		return 0;
	}
}
