/*
 * Base for ship AI controllers; GetPlayer returns the current level's player.
 */
using UnityEngine;

public abstract class ShipAI {
		
	public abstract void PerformAI ( Ship controlledShip);
	
	protected ShipAI() {
		
	}
	
	public Ship GetPlayer() {
		return SpaceSceneManager.GetCurrentLevel(false).player;
	}
}
