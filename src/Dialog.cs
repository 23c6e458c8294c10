/*
 * Popup text that destroys itself when any child button is pressed.
 */
using UnityEngine;

public class Dialog : MonoBehaviour {
  public TextMesh label; 
  
  public void SetText(string t) {
    label.text = t; 
  }
  
  private void ButtonPressed(string msg) {
    Destroy(gameObject);  
  }
}
