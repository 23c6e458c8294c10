using UnityEngine;

public class WarpGUI : MonoBehaviour {
  public TextMesh[] planetLabels; 
  
  
  
  // Use this for initialization
  void Start () {

    for (int i = 0; i < planetLabels.Length; i++) {
      // Label i belongs to system i; the warp buttons must be named "word i" for ButtonPressed to
      // parse.
      planetLabels[i].text = SpaceSceneManager.sm_systemNames[i];
    }
  }
  
  // Update is called once per frame
  void Update () {
	
  }
  


  
  
  public void ButtonPressed(string buttonName) {
    Debug.Log("Pressed: " + buttonName);
     
    // Cancel stays in the current system and Resume brings back the hidden pirates and crates.
    if (buttonName == "cancel") {
      SpaceSceneManager cur = SpaceSceneManager.GetCurrentLevel(false);
      
      Destroy(cur.player);
    }
    else {
      string[] words = buttonName.Split(' '); 
      // Takes the second word of the button name as the system index.
      int jumpLevel = int.Parse(words[1]);
      
      Debug.Log("Jump to lvl: " + jumpLevel );
      SpaceSceneManager.SetCurrentLevel(jumpLevel);
     
    }
    
    SpaceSceneManager nextManager = SpaceSceneManager.GetCurrentLevel(false);
    
    nextManager.Resume();
    
    
    gameObject.SetActiveRecursively(false); 
    Destroy(gameObject);  
  }
}
