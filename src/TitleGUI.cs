using UnityEngine;

public class TitleGUI : MonoBehaviour {
  private void ButtonPressed(string buttonName) {
    // Creates system 0 on first use and resumes it.
    SpaceSceneManager nextLevel = SpaceSceneManager.SetCurrentLevel(0);    
    nextLevel.SetCameraFollow();
    Destroy (gameObject);  
  }
}
