using UnityEngine;

public class ProgressBar : MonoBehaviour {
  public TextMesh label;
  public GameObject  filler;
  
  
  
  public void SetText(string newText) {
    label.text = newText;
    
  }
  
  /// <summary>
  /// perc is a fraction of full width, where 1 is the filler's full scale and 0.5 is half.
  /// </summary>
  public void SetPercentage(float perc) {
    Vector3 scale = filler.transform.localScale;
    scale.x = perc;
    filler.transform.localScale = scale;
  }
  
  
  // Use this for initialization
  void Start () {
	
  }
  
  // Update is called once per frame
  void Update () {
	
  }
}
