/*
 * Describes one cargo lot: its name, unit count, hold space and sale value.
 */
using UnityEngine;

[System.Serializable]
public class Item {
	
	public string cargoName = "Mandalan Spice";
	public int units = 10;
	public int holdSpace = 1;
	public int saleValue = 100;
}
