using UnityEngine;

public class PlayerController : MonoBehaviour {
float angle;
public Ship ship;
	

	/// <summary>
	/// Escape is read in Update, as a GetKeyDown press can fall between physics steps.
	/// </summary>
	void Update () {
	if (Input.GetKeyDown(KeyCode.Escape)) Application.Quit();
	}

	/// <summary>
	/// Held keys are polled in FixedUpdate.
	/// </summary>
	void FixedUpdate () {
		
		// Engine and gun calls happen only on a change of state, so sounds do not restart each
		// step.
		if ( Input.GetKey(KeyCode.W) && !ship.AreEnginesOn()) ship.FireEngines();
		
		else if ( !Input.GetKey(KeyCode.W) && ship.AreEnginesOn()) ship.KillEngines();
		
		
		// Steering is locked while hyperdrive is on. Each held key turns the ship 5 degrees per
		// physics step.
		if ( !ship.IsHyperOn()) {
			if ( Input.GetKey(KeyCode.D) ) {
				angle -= 5;
				if ( angle < 0) angle = 360 + angle;
			}
			if ( Input.GetKey(KeyCode.A)) {
				angle += 5;
				if ( angle > 0) angle -= 360;
			}
			transform.localRotation = Quaternion.Euler(0, 0, angle);
		}
		
		
		if ( Input.GetKey(KeyCode.Space) && !ship.IsFiring()) {
			ship.FireGuns();
		}
		else if (!Input.GetKey(KeyCode.Space) && ship.IsFiring()) {
			ship.StopGuns();
		}
		
		// F must be held to stay in hyper. HyperOn itself refuses while the drive is recharging.
		if ( Input.GetKey(KeyCode.F) && !ship.IsHyperOn()) ship.HyperOn();
		else if ( !Input.GetKey(KeyCode.F) && ship.IsHyperOn()) ship.HyperOff();
	}
}
