/*
 * Draws the radar and text HUD for the current level. On each frame it keeps one marker per
 * pirate, station and crate, plus one for the warp, and places each by the object's direction and
 * scaled distance from the player. It also refreshes the system name, bars, location, credits and
 * cargo from the scene manager and PlayerDataManager. Markers update only while the level is
 * running; the text updates whenever a level exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class Radar : MonoBehaviour {
public List<GameObject> enemyMarkers;
public List<GameObject> stationMarkers;
public List<GameObject> crateMarkers;
public GameObject warpMarker;
public GameObject enemyMarkerPrefab;
public GameObject stationMarkerPrefab;
public GameObject crateMarkerPrefab;
public GameObject warpMarkerPrefab;
public TextMesh locMesh;
public TextMesh credMesh;
public TextMesh cargoMesh;
public TextMesh systemName;
public ProgressBar hyperBar;
public ProgressBar healthBar;
public ProgressBar shieldsBar;
/// <summary>
/// This is the world distance that maps to the radar's edge. Markers sit at distance / range * 0.5
/// local units from the centre.
/// </summary>
public int range = 300;

	// Use this for initialization
	void Start () {
		enemyMarkers = new List<GameObject>();
		stationMarkers = new List<GameObject>();
		crateMarkers = new List<GameObject>();
	}
	
	// Update is called once per frame
	void Update () {
		SpaceSceneManager ssm = SpaceSceneManager.GetCurrentLevel(false);
		if ( ssm != null && ssm.running) {
			UpdateMarkersForEnemies(ssm);
			UpdateMarkersForStations(ssm);
			UpdateMarkersForCrates(ssm);
			UpdateMarkersForWarps(ssm);
		}
		
		if ( ssm != null) UpdateTextHUD(ssm);
	}
	
	void UpdateTextHUD(SpaceSceneManager ssm) {
		PlayerDataManager pdm = GameObject.FindGameObjectWithTag("pdm").GetComponent<PlayerDataManager>();
		Ship pship = ssm.player;
		systemName.text = ssm.systemName;
		hyperBar.SetPercentage(pdm.hyperPerc);
		healthBar.SetPercentage(pdm.healthPerc);
		shieldsBar.SetPercentage(pdm.shieldsPerc);
		Vector3 playerPos = Vector3.zero;
		if ( pship != null) playerPos = pship.transform.position;
		// The "0,000" format pads to at least four digits with grouping. For example, x = 12.6
		// rounds and shows as "0,013".
		string displayStr = string.Format("loc: {0:0,000}:{1:0,000}", playerPos.x, playerPos.y);
		locMesh.text = displayStr;
		
		displayStr = string.Format("credits: {0:0,000,000}", pdm.credits);
		credMesh.text = displayStr;
		
		// "000" pads to three digits, so 7 used of 40 shows "007/040".
		displayStr = string.Format("cargo: {0:000}/{1:000}", pdm.usedCargoSpace, pdm.availableCargoSpace);
		cargoMesh.text = displayStr;
	}
	void UpdateMarkersForCrates( SpaceSceneManager ssm) {
		// Markers are matched to crates by list position only. When the counts differ, markers are
		// added at the end or removed from the front, and then every marker is repositioned.
		int diff = ssm.crates.Count - crateMarkers.Count;
		if ( diff > 0) {
			for ( int i = 0; i < diff; i++) {
				GameObject marker = (GameObject)Instantiate(crateMarkerPrefab);
				marker.transform.parent = this.transform;
				marker.transform.localPosition = Vector3.zero;
				crateMarkers.Add(marker);
			}
		}
		if ( diff < 0) {
			for ( int i = 0; i < -diff; i++) {
				GameObject old = crateMarkers[0];
				crateMarkers.RemoveAt(0);
				Destroy(old);
			}
		}
		
		for ( int i = 0; i < ssm.crates.Count; i++) {
			// Without a player ship, nothing is repositioned and the markers keep their last
			// place.
			if ( ssm.player == null) continue;
			Crate c = ssm.crates[i];
			Vector3 relPos = c.transform.position - ssm.player.transform.position;
			float playerMag = relPos.magnitude;
			// A crate beyond range has its marker hidden rather than pinned to the edge.
			if ( playerMag <= range) {
				crateMarkers[i].SetActiveRecursively(true);
				// For example, with range 300, a crate 150 units to the right gives 0.5, so
				// viewPos becomes (0.25, 0, -0.1).
				float widthPerc = playerMag / range;
				Vector3 viewPos = relPos.normalized * widthPerc * 0.5f;
				viewPos.z = -0.1f;
				crateMarkers[i].transform.localPosition = viewPos;
			}
			else {
				crateMarkers[i].SetActiveRecursively(false);
			}
		}
	}
	
	void UpdateMarkersForStations( SpaceSceneManager ssm) {
	int diff = ssm.stations.Count - stationMarkers.Count;
		if ( diff > 0) {
			for ( int i = 0; i < diff; i++) {
				GameObject marker = (GameObject)Instantiate(stationMarkerPrefab);
				marker.transform.parent = this.transform;
				marker.transform.localPosition = Vector3.zero;
				stationMarkers.Add(marker);
			}
		}
		if ( diff < 0) {
			for ( int i = 0; i < -diff; i++) {
				GameObject old = stationMarkers[0];
				stationMarkers.RemoveAt(0);
				Destroy(old);
			}
		}
		
		for ( int i = 0; i < ssm.stations.Count; i++) {
			if ( ssm.player == null) continue;
			Vector3 relPos = ssm.stations[i].transform.position - ssm.player.transform.position;
			float playerMag = relPos.magnitude;
			// Unlike crates and pirates, stations are clamped to range. A distant station stays
			// visible at the radar's edge, in its direction.
			if ( playerMag > range) playerMag = range;
			float widthPerc = playerMag / range;
			
			Vector3 viewPos = relPos.normalized * widthPerc * 0.5f;
			viewPos.z = -0.1f;
			stationMarkers[i].SetActiveRecursively(true);
			stationMarkers[i].transform.localPosition = viewPos;
		}
	}
	
	void UpdateMarkersForWarps( SpaceSceneManager ssm) {
	
		// The warp marker is created once on first use and reused, and ssm.warp must be set when a
		// player exists.
		if ( warpMarker == null) {
			warpMarker = (GameObject)Instantiate(warpMarkerPrefab);
			warpMarker.transform.parent = this.transform;
			warpMarker.transform.localPosition = Vector3.zero;
		}
		if ( ssm.player == null) return;
		Vector3 relPos = ssm.warp.transform.position - ssm.player.transform.position;
		float playerMag = relPos.magnitude;
		if ( playerMag > range) playerMag = range;
		float widthPerc = playerMag / range;
		
		Vector3 viewPos = relPos.normalized * widthPerc * 0.5f;
		viewPos.z = -0.1f;
		warpMarker.SetActiveRecursively(true);
		warpMarker.transform.localPosition = viewPos;
	}
	
	void UpdateMarkersForEnemies( SpaceSceneManager ssm) {
		// Pirates use the same positional matching as crates, so a marker follows whichever pirate
		// now holds its index.
		int diff = ssm.pirates.Count - enemyMarkers.Count;
		if ( diff > 0) {
			for ( int i = 0; i < diff; i++) {
				GameObject marker = (GameObject)Instantiate(enemyMarkerPrefab);
				marker.transform.parent = this.transform;
				marker.transform.localPosition = Vector3.zero;
				enemyMarkers.Add(marker);
			}
		}
		if ( diff < 0) {
			for ( int i = 0; i < -diff; i++) {
				GameObject old = enemyMarkers[0];
				enemyMarkers.RemoveAt(0);
				Destroy(old);
			}
		}
		
		for ( int i = 0; i < ssm.pirates.Count; i++) {
			if ( ssm.player == null) continue;
			Ship s = ssm.pirates[i];
			Vector3 relPos = s.transform.position - ssm.player.transform.position;
			float playerMag = relPos.magnitude;
			if ( playerMag <= range) {
				enemyMarkers[i].SetActiveRecursively(true);
				float widthPerc = playerMag / range;
				Vector3 viewPos = relPos.normalized * widthPerc * 0.5f;
				viewPos.z = -0.1f;
				enemyMarkers[i].transform.localPosition = viewPos;
			}
			else {
				enemyMarkers[i].SetActiveRecursively(false);
			}
		}
	}
}
