using UnityEngine;

public class UpgradeSlot : MonoBehaviour {
  public TextMesh slotLabel;
  public UpgradeButton[] buttons; 
  
  public void SetForSlot(PlayerDataManager pdm, Catalog c, string slotType, int slotNum ) {
    if(slotLabel != null) slotLabel.text = string.Format("slot\n{0}", slotNum);
    
    for (int i = 0; i < buttons.Length; i++) {
      
      
      // Button i maps to item id i - 1, so button 0 is the empty choice with id -1.
      UpgradeButton b = buttons[i];
		//we will use index 0 as empty (same index as Catalog.none)
	  
      
      b.SetFromCatalog(pdm, c, slotNum,  i - 1, slotType);
    }
  }

}
