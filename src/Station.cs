/*
 * Docking point: when the player's ship enters its trigger, it pauses the current level, hides the
 * player and records itself as the visited station. It then opens the station UI with the camera
 * recentred and auto-sells the player's cargo.
 */
using UnityEngine;

public class Station : MonoBehaviour {
  public TextMesh nameLabel;
  public GameObject uiPrefab; 
  
  // Use this for initialization
  void Start () {
  
  }
  
  // Update is called once per frame
  void Update () {
	
  }
  
  
  public void SetName(string name) {
    nameLabel.text = name;
  }
  
  void OnTriggerEnter(Collider c) {
    Ship player = c.gameObject.GetComponent<Ship>();
    if(player != null && player.IsPlayer()) {
      Debug.Log("Go to station view!");
      
      SpaceSceneManager ssm = SpaceSceneManager.GetCurrentLevel(false);    
      ssm.PauseAll();
      ssm.player.gameObject.SetActiveRecursively(false);
      ssm.SetVisitingStation(this);
      
      
      GameObject station = Instantiate (uiPrefab) as GameObject;
      
      Camera.main.transform.position = new Vector3 (0.0f,0.0f,-20.0f);      

      StationGUI stationUI = station.GetComponent<StationGUI>();
      stationUI.nameLabel.text = nameLabel.text;
      // Cargo is sold while the player still exists, before Clear destroys it.
      stationUI.AutoSellCargo(ssm.player.cargo);  
      // Destroying pirates and crates makes Resume regenerate them after undocking.
      ssm.Clear(true);
      
      
    }
  }
}
