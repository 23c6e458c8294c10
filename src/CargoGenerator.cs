/*
 * Fills a crate with one random cargo type named after the level's system, sized by a random
 * quantity of 1 to 4.
 */
using UnityEngine;

public class CargoGenerator : MonoBehaviour {

	public static string[] names = {"spice", "circuits", "flux", "wine", "crystals", "ore", "holochips", "decks"};
	public static int[] unitsPerQuant = {10, 9, 8, 7, 6, 5, 4, 3};
	public static int[] values = {1, 2, 3, 4, 5, 6, 7, 8};
	public static int[] size = {1, 1, 2, 2, 3, 3, 4, 4};

	public static void FillCargoForLevel ( Crate c, int lvl) {
		
		//determine type and quantity of crate contents
		int idx = Random.Range(0, names.Length);
		string name = SpaceSceneManager.sm_systemNames[lvl] + " " + names[idx];
		
		int quant = Random.Range(1, 5);
		
		// The value ignores quantity. For example, level 2 and "wine" (index 3) give 3 * 10 * 4 =
		// 120.
		int value = (lvl + 1) * 10 * values[idx];
		
		c.item.cargoName = name;
		c.item.holdSpace = quant * size[idx];
		c.item.units = quant * unitsPerQuant[idx];
		c.item.saleValue = value;
		
	}
	
	
}
