/*
 * Keeps the player's state: owned ships, credits, cargo space, and the hyper, health and shield
 * fractions that Ship.Update writes and Radar displays.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class OwnsInfo {
	public List<int> data;
}

public class PlayerDataManager : MonoBehaviour {
	public int currentShip;
	public List<ShipInfo> ships;
	public int credits;
	public int availableCargoSpace;
	public int usedCargoSpace;
	public float hyperPerc;
	public float healthPerc;
	public float shieldsPerc;

	public ShipInfo GetShipForId(int id) {
		foreach ( ShipInfo s in ships) {
			if ( s.id == id) return s;
		}
		return null;
	}
}
