/*
 * Spinning warp gate. When the player's ship enters its trigger, it pauses the level, hides the
 * player, marks this warp as visited and opens the warp menu. Pirates and crates are hidden rather
 * than destroyed, so Resume can reactivate them.
 */
using UnityEngine;

public class Warp : MonoBehaviour {
  public GameObject drawable;
  public GameObject warpGuiPrefab;
  public TextMesh nameLabel; 
  public bool showingGUI;
  
  // Update is called once per frame
  void Update () {
    float f = drawable.transform.localRotation.eulerAngles.z;
    // Adds 0.1 degrees per frame and wraps past 360.
    f = f + 0.1f;
    if(f > 360.0f) {
      f = f - 360.0f;
    }
    
    drawable.transform.localRotation = Quaternion.Euler(0,0, f);

  }
  
  
  public void SetName(string newName) {
    name = newName;
    nameLabel.text = newName; 
  }
  
  void OnTriggerEnter(Collider c) {
    
    // showingGUI blocks re-entry until Resume resets it.
    if(showingGUI) {
      return;  
    }
    
    Ship player = c.gameObject.GetComponent<Ship>();
    if(player != null && player.IsPlayer())  {
      Debug.Log("Go to warp view!");
      showingGUI = true;
      SpaceSceneManager ssm = SpaceSceneManager.GetCurrentLevel(true);
      ssm.PauseAll();
      ssm.player.gameObject.SetActiveRecursively(false);
      ssm.SetVisitingWarp(this); 
      
      
      Instantiate (warpGuiPrefab);
      
      Camera.main.transform.position = new Vector3 (0.0f,0.0f,-20.0f);   

      ssm.Clear(false); 
      
    }
  }
}
