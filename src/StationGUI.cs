/*
 * Station screen. On start it reads player data and the catalog by tag and fills the engine, gun,
 * ship and shield slots for the current ship. It can receive RefreshGUI, PlayClick and ShowDialog
 * messages from its upgrade buttons. Any ButtonPressed undocks, but only once an engine is
 * equipped.
 */
using UnityEngine;

public class StationGUI : MonoBehaviour {
  public GameObject dialogPrefab; 
  public TextMesh nameLabel;
  public UpgradeButton[] ships;
  public UpgradeSlot[] engineSlots;
  public UpgradeSlot[] gunSlots; 
  public UpgradeSlot shieldSlot;  
  public UpgradeSlot miscSlot;  
  public AudioSource click;
  
  public void Start() {    
    RefreshGUI();
  }
  
  void UpdateShips(PlayerDataManager pdm, Catalog c) {
    
    for (int i = 0; i < ships.Length; i++) {
      
      ships[i].SetForShip(pdm, c, i);
    }
    
  }   

  void UpdateEngines(PlayerDataManager pdm, Catalog c) {
    ShipInfo curShip = pdm.ships[pdm.currentShip]; 
    for( int i = 0; i < engineSlots.Length; i++) {

      // Slots beyond the ship type's engine count are hidden: with numEngines 2 and four slots,
      // only slots 0 and 1 show.
      if (i < c.playerShipInfo[curShip.id].numEngines) {
        engineSlots[i].gameObject.SetActiveRecursively(true);
        engineSlots[i].SetForSlot(pdm, c, "engine", i);
        
      }
      else {
        engineSlots[i].gameObject.SetActiveRecursively(false);
      }
    }
  }  
  
  void UpdateGuns(PlayerDataManager pdm, Catalog c) {
    ShipInfo curShip = pdm.ships[pdm.currentShip]; 
    
    for( int i = 0; i < gunSlots.Length; i++) {
  
      if (i < c.playerShipInfo[curShip.id].numGuns) {
        gunSlots[i].gameObject.SetActiveRecursively(true);
        gunSlots[i].SetForSlot(pdm, c, "gun", i);
        
      }
      else {
        gunSlots[i].gameObject.SetActiveRecursively(false);
      }
    }
  }  
  
  void UpdateShields(PlayerDataManager pdm, Catalog c) {
    shieldSlot.SetForSlot(pdm, c, "shield", 0);
  }  
  
  public void AutoSellCargo(Cargo c) {
    // A dialog appears either way, reporting the credits returned by SellAllItems or that nothing
    // sold.
    int sold = c.SellAllItems();
    GameObject dlog = Instantiate (dialogPrefab) as GameObject;
    Dialog dialog = dlog.GetComponent<Dialog>();
    
    if (sold == 0) {
      dialog.SetText("no cargo sold"); 
    }
    else {
      dialog.SetText("Got " + sold + " c\nby selling cargo."); 
    }
    
    
    
  }
  
  bool HasEngineEquipped() {
    PlayerDataManager pdm = GameObject.FindGameObjectWithTag("pdm").GetComponent<PlayerDataManager>();
    
    ShipInfo curShip = pdm.ships[pdm.currentShip];   
    
    // Any slot id other than -1 counts as an equipped engine.
    foreach(int engineId in curShip.engineIds) {
      if (engineId != -1) return true;
    }
    return false;
    
  }
  
  public void ButtonPressed(string buttonName) {
    if(!HasEngineEquipped()) {
      GameObject dlog = Instantiate (dialogPrefab) as GameObject;
      Dialog dialog = dlog.GetComponent<Dialog>();
      dialog.SetText("Equip at least one\nengine before undocking."); 
      return;
    }
    SpaceSceneManager nextManager = SpaceSceneManager.GetCurrentLevel(false);

    Destroy(nextManager.player);
    // Resume respawns the player if absent and regenerates the pirates and crates destroyed on
    // docking.
    nextManager.Resume();


    gameObject.SetActiveRecursively(false); 
    Destroy(gameObject);  
  }
  
  
  
  /// <summary>
  /// Re-reads player data on each call, so the slots reflect purchases and equips made since the
  /// last refresh.
  /// </summary>
  void RefreshGUI() {
    PlayerDataManager pdm = GameObject.FindGameObjectWithTag("pdm").GetComponent<PlayerDataManager>();
    Catalog c = GameObject.FindGameObjectWithTag("catalog").GetComponent<Catalog>();
    
    
    UpdateEngines(pdm, c);
    UpdateGuns(pdm, c);
    UpdateShips(pdm, c);
    UpdateShields(pdm, c);
    
    
  }
  
  void ShowDialog(string message) {
    GameObject dlog = Instantiate (dialogPrefab) as GameObject;
    Dialog dialog = dlog.GetComponent<Dialog>();
    dialog.SetText(message); 
  }
  
  void PlayClick() {
    click.Play();
  }
}
