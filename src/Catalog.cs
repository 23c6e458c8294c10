/*
 * Holds the serializable ship, item and pirate loadout records and the per-level prefab and spawn
 * tables, and builds the starting loadout for a player ship.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class ShipData {
	public int id;
	public string name;
	public int cost;
	public int numGuns;
	public int numEngines;
	/// <summary>
	/// These are the ids of guns, engines and shields this hull can take. BlankShipForId fits the
	/// first usable gun and the first usable engine.
	/// </summary>
	public int[] usableGuns;
	public int[] usableEngines;
	public int[] usableShields;
}
[System.Serializable]
public class ShipInfo {
	public int id;
	/// <summary>
	/// gunIds has one slot per gun mount, with -1 for an empty slot. ownedGuns holds, per slot, the
	/// list of gun ids owned for it.
	/// </summary>
	public int[] gunIds;
	public int[] engineIds;
	public int shieldId;
	public List<OwnsInfo> ownedGuns;
	public List<OwnsInfo> ownedEngines;
	public OwnsInfo ownedShields;
}
[System.Serializable]
public class ItemData {
	public int id;
	public string name;
	public int cost;
}
[System.Serializable]
public class PirateOptions {
	public List<ShipInfo> ships;
	
	/// <summary>
	/// Picks one loadout uniformly. With an empty ships list, index 0 is out of range.
	/// </summary>
	public ShipInfo GetRandom() {
		return ships[Random.Range(0, ships.Count)];
	}
}

public class Catalog : MonoBehaviour {
	
	public GameObject[] pirateShips;
	public GameObject[] playerShips;
	public GameObject[] guns;
	public GameObject[] engines;
	public GameObject[] stations;
	public GameObject[] shields;
	
	public GameObject[] warps;
	public GameObject baseCrate;
	
	public int[] stationsPerLevel;
	public int[] startingPiratesPerLevel;
	public int[] startingCargoPerLevel;
	public float[] crateSpawnRatePerLevel;
	public float[] pirateSpawnRatePerLevel;
	
	public List<ShipData> playerShipInfo;
	public List<ItemData> gunData;
	public List<ItemData> engineData;
	public List<ItemData> shieldData;
	
	public List<PirateOptions> pirateShipDefaults;
	
	/// <summary>
	/// Searches by each entry's id field rather than its list position, and returns null when
	/// nothing matches.
	/// </summary>
	public ItemData DataForGunId(int id) {
		foreach ( ItemData g in gunData) {
			if (g.id == id) return g;
		}
		return null;
	}
	
	public ItemData DataForEngineId(int id) {
	foreach ( ItemData e in engineData) {
			if (e.id == id) return e;
		}
		return null;
	}
	
	public ItemData DataForShieldId(int id) {
		foreach ( ItemData s in shieldData) {
			if ( s.id == id) return s;
		}
		return null;
	}
	
	/// <summary>
	/// Indexes playerShipInfo by position and stores that same number as info.id, so the result
	/// describes the right hull only when each entry's id equals its index.
	/// </summary>
	public ShipInfo BlankShipForId(int id) {
		ShipData d = playerShipInfo[id];
		ShipInfo info = new ShipInfo();
		info.id = id;
		info.gunIds = new int[d.numGuns];
		info.ownedGuns = new List<OwnsInfo>();
		for ( int i = 0; i < d.numGuns; i++) {
			info.gunIds[i] = -1;
			info.ownedGuns.Add(new OwnsInfo());
			info.ownedGuns[i].data = new List<int>();
		}
		// Slot 0 gets the first usable gun, so numGuns and usableGuns each need at least one
		// entry. The other slots stay at -1 with empty owned lists.
		info.gunIds[0] = d.usableGuns[0];
		info.ownedGuns[0].data.Add( d.usableGuns[0]);
		
		info.engineIds = new int[d.numEngines];
		info.ownedEngines = new List<OwnsInfo>();
		for ( int i = 0; i < d.numEngines; i++) {
			info.engineIds[i] = -1;
			info.ownedEngines.Add(new OwnsInfo());
			info.ownedEngines[i].data = new List<int>();
		}
		
		info.engineIds[0] = d.usableEngines[0];
		info.ownedEngines[0].data.Add(d.usableEngines[0]);
		
		info.ownedShields = new OwnsInfo();
		info.ownedShields.data = new List<int>();
		// The ship starts with no shield fitted (-1) and none owned.
		info.shieldId = -1;
		return info;
	}
}
