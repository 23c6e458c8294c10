/*
 * Steers one non-player ship toward the player on each call: within detection range it turns up to
 * 5 degrees toward the player, thrusts only when roughly facing the player and outside firing
 * range, and fires only inside firing range. Beyond detection range it turns engines and guns off.
 */
using UnityEngine;

public class Aggressive : ShipAI {

	public float detectionRange = 100;
	public float firingRange = 10;



	public Aggressive() {
		
	}
	
	public override void PerformAI ( Ship controlledShip) {
	
		if ( GetPlayer() == null) return;
		Vector3 toPlayer = GetPlayer().transform.position - controlledShip.transform.position;
		
		float distToPlayer = toPlayer.magnitude;
		
		//detect player
		if ( distToPlayer <= detectionRange) {
			
			toPlayer.Normalize();
			
			//approach player
			float playerAngle = Mathf.Atan2(toPlayer.y, toPlayer.x) * 180 / Mathf.PI - 90;
			
			float shipAngle = Mathf.MoveTowardsAngle( controlledShip.transform.eulerAngles.z, playerAngle, 5);
			
			controlledShip.transform.eulerAngles = new Vector3(0,0,shipAngle);
			
			float dispAngle = Mathf.Abs(shipAngle - playerAngle);
			
			if ( dispAngle >= 360) dispAngle -= 360;
			
			if ( distToPlayer > firingRange && dispAngle < 20) {
				controlledShip.FireEngines();
			}
			else {
				controlledShip.KillEngines();
			}
			
			
			if ( distToPlayer <= firingRange && !controlledShip.IsFiring()) {
				controlledShip.FireGuns();
				
			}
			else if ( distToPlayer > firingRange && controlledShip.IsFiring()) {
				controlledShip.StopGuns();
			}
			
		}
		// Out of range it stops thrusting and firing, so it does not fly off with its engines on.
		else {
			if ( controlledShip.AreEnginesOn()) controlledShip.KillEngines();
			if ( controlledShip.IsFiring()) controlledShip.StopGuns();
		}
	}
}
