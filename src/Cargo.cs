using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player ship's hold. How much room is used and available is kept in the PlayerDataManager,
/// so the HUD reads it from there.
/// </summary>
public class Cargo : MonoBehaviour {
	
	public List<Item> items = new List<Item>();
	
	/// <summary>
	/// Keeps the crate's item only when it fits in the room left; returns whether it did.
	/// </summary>
	public bool AddCrate(Crate crate) {
		PlayerDataManager pdm = GameObject.FindGameObjectWithTag("pdm").GetComponent<PlayerDataManager>();
		if ( pdm.usedCargoSpace + crate.item.holdSpace > pdm.availableCargoSpace) return false;
		
		items.Add(crate.item);
		pdm.usedCargoSpace += crate.item.holdSpace;
		return true;
	}
	
	/// <summary>
	/// Sells every item for its saleValue, empties the hold and returns the credits earned.
	/// </summary>
	public int SellAllItems() {
		PlayerDataManager pdm = GameObject.FindGameObjectWithTag("pdm").GetComponent<PlayerDataManager>();
		int total = 0;
		foreach ( Item i in items) {
			total += i.saleValue;
		}
		items.Clear();
		pdm.credits += total;
		pdm.usedCargoSpace = 0;
		return total;
	}
}
