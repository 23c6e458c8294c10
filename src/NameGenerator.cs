/*
 * Builds names from a random prefix and suffix. It remembers every name handed out so that none
 * repeats until Reset clears the list.
 */
using UnityEngine;
using System.Collections.Generic;
public class NameGenerator : MonoBehaviour {

	public static string[] prefixes = {"vor", "al", "bet", "sept", "dar", "ja", "mav", "fal", "rokk", "bep", "sat", "net", "par", "al", "c", "cr", "pi", "zet", "zan"};
	public static string[] suffixes = {"ates", "oals", "out", "ect", "iya", "ales", "unger", "ada", "ierra", "ern", "ows", "io"};
	
	public static List<string> usedNames = new List<string>();
	
	public static string GetName() {
		string name = prefixes[Random.Range(0, prefixes.Length)] + suffixes[Random.Range(0, suffixes.Length)];
		// Redraws both parts until the result is not in usedNames, so redraws grow likelier as
		// more names are taken.
		while ( usedNames.Contains(name)) {
			name = prefixes[Random.Range(0, prefixes.Length)] + suffixes[Random.Range(0, suffixes.Length)];
		}
		usedNames.Add(name);
		return name;
	}
	
	public static void Reset() {
		usedNames.Clear();
	}
}
