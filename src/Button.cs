/*
 * Clicks send this object's name to an ancestor's ButtonPressed handler.
 */
using UnityEngine;

public class Button : MonoBehaviour {
  void OnMouseDown() {
    //simple button mechanism

    
    SendMessageUpwards("ButtonPressed", name, SendMessageOptions.RequireReceiver);
  }
}
