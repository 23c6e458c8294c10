/*
 * One shop entry for either a ship or a gun, engine or shield in one slot of the current ship.
 * SetForShip or SetFromCatalog fills its flags and labels from player data and the catalog. Clicks
 * equip an owned item or buy one, writing into the current ShipInfo, then ask ancestors to
 * RefreshGUI so every button is rebuilt. Invalid or already-equipped entries ignore clicks apart
 * from the click sound.
 */
using UnityEngine;

public class UpgradeButton : MonoBehaviour {
  public GameObject invalidCover;
  public GameObject ownedIndicator;
  public TextMesh nameLabel;
  public TextMesh cost; 
  public bool isValid; 
  public bool isOwned;
  public bool isEquipped; 
  
  int itemid;
  ItemData itemData;
  int slot;
  string itemType;
  
  // Use this for initialization
  void Start () {
    
  }
  
  // Update is called once per frame
  void Update () {

  }
  
  public void SetEquipped(bool equipped) {
    // ownedIndicator follows the equipped state, not ownership.
    ownedIndicator.SetActiveRecursively(equipped);
    isEquipped = equipped; 
  }
  
  public void SetOwned(bool owned) {
    isOwned = owned;
    
    // Only true rewrites the cost text; false leaves what SetCost wrote, so callers set the cost
    // first.
    if (owned) {
      cost.text = "owned";
    }
  }
  
  public void SetCost(int costInfo ) {
    cost.text = costInfo + " c";
  }
  
  public void SetNameLabel(string t) {
    nameLabel.text = t; 
  }
  
  public void SetValid(bool valid) {
    isValid = valid;
    // The cover shows when the item cannot be used by the current ship.
    invalidCover.SetActiveRecursively(!isValid);
  }
  
  public void SetForShip(PlayerDataManager pdm, Catalog c, int shipId) {
    itemType = "ship";
    itemid = shipId;
    ShipInfo result = pdm.GetShipForId(shipId); 
    SetValid(true);
    SetCost(c.playerShipInfo[shipId].cost);
    SetNameLabel(c.playerShipInfo[shipId].name);
    
    if(result != null) {
      SetEquipped(pdm.ships[pdm.currentShip].id == itemid); 
      SetOwned(true);
    }
    else {
      SetEquipped(false);
      SetOwned(false);
    }
    
  }


  //this is a little complex because it takes a bit more data
  //to edit shields, guns, and engine slots, so we will dispatch
  //this data to those handlers once we've created the buttons
  
  public void SetFromCatalog(PlayerDataManager pdm, Catalog c, int slot, int itemid, string type) {
    // Catalog data for the ship type decides which items are usable; the player's ShipInfo holds
    // what is equipped and owned per slot.
    ShipData shipData = c.playerShipInfo[pdm.ships[pdm.currentShip].id];
    ShipInfo playerShipInfo = pdm.ships[pdm.currentShip];
    
    int[] usableItems = null;
    int equippedItem = -1;
    OwnsInfo ownsInfo = null;
    
    this.slot = slot; 
    this.itemid = itemid;
    this.itemData = null; 
    this.itemType = type;
    
    
    // Each case reads the slot's usable list, equipped id, ownership list and catalog data; an
    // unknown type returns, leaving only the fields set above.
    switch(type) {
      case "gun":
        usableItems = shipData.usableGuns;
        equippedItem = playerShipInfo.gunIds[slot];
        ownsInfo = playerShipInfo.ownedGuns[slot];
        itemData = c.DataForGunId(itemid);

        break;
      case "engine":        
        usableItems = shipData.usableEngines;
        equippedItem = playerShipInfo.engineIds[slot];
        ownsInfo = playerShipInfo.ownedEngines[slot];
        itemData = c.DataForEngineId(itemid);

        break;

      case "shield":
        usableItems = shipData.usableShields;
        //theoretically, there will never be more than 1 shield,
        //but it's useful
        ownsInfo = playerShipInfo.ownedShields;
        equippedItem = playerShipInfo.shieldId;
        itemData = c.DataForShieldId(itemid);

        break;
      default: 
        return;
    }
    
    // Id -1 is the empty choice: it is always valid and owned, and counts as equipped when the
    // slot holds -1.
    if(itemid == -1) {
      SetEquipped(equippedItem == -1);
      SetValid(true);
      SetOwned(true);
      SetNameLabel("empty");
    }
    else {
      // Valid only if the ship type lists this id as usable: with usableGuns {0, 2}, gun id 1 is
      // invalid.
      SetValid(System.Array.IndexOf(usableItems, itemid) > -1);
      SetEquipped(equippedItem == itemid);
      SetCost(itemData.cost);
      SetNameLabel(itemData.name);
      SetOwned (ownsInfo.data.IndexOf(itemid) != -1);
    }

  }
  
  void OnMouseDown() {
    Debug.Log("Clicked on " + nameLabel.text);
    
    SendMessageUpwards("PlayClick");
    
    
    // The click sound plays before these checks, so rejected clicks still make a sound.
    if(!isValid) {
      return;  
    }
    
    if (isEquipped) {
      return;   
    }  
    
    if(isOwned) {
      HandleEquip();
    }
    else {
      HandlePurchase();   
    }
    
    
    Debug.Log("Refreshing GUI!");
    
    SendMessageUpwards("RefreshGUI");
  
  }
  
  void HandleEquip() {
    PlayerDataManager pdm = GameObject.FindGameObjectWithTag("pdm").GetComponent<PlayerDataManager>();
    ShipInfo player = pdm.ships[pdm.currentShip];   
    
    switch(itemType) {
      case "gun":
        player.gunIds[slot] = itemid;
        break;
      case "engine":
        player.engineIds[slot] = itemid;
        break; 
      
      
      case "shield":
        player.shieldId = itemid;
        break;
      
      case "ship":
        // Switching ships selects the owned ShipInfo of this type by its index in the list.
        pdm.currentShip = pdm.ships.IndexOf(pdm.GetShipForId(itemid)); 
        break;
    }
   
    
  }
  
  void HandlePurchase() {
    // Ships are priced from catalog ship data, not itemData, which SetForShip does not set.
    if(itemType == "ship") {
      HandleShipPurchase();
      return;
    }
    
    
    PlayerDataManager pdm = GameObject.FindGameObjectWithTag("pdm").GetComponent<PlayerDataManager>();
    // Buying needs credits at least equal to the cost: with 90 credits and cost 100, a dialog
    // shows and nothing changes.
    if(pdm.credits < itemData.cost) {
      SendMessageUpwards("ShowDialog", "Can't afford this.");
      return;
    }
    

    pdm.credits = pdm.credits - itemData.cost;
    
    ShipInfo player = pdm.ships[pdm.currentShip];   
    
    switch(itemType) {
      case "gun":
        // A bought item is recorded as owned for this slot and equipped at once.
        player.ownedGuns[slot].data.Add(itemData.id);
        player.gunIds[slot] = itemData.id;
        break;
      case "engine":

        player.ownedEngines[slot].data.Add(itemData.id);
        player.engineIds[slot] = itemData.id;
        break; 
      
      
      case "shield":
        player.ownedShields.data.Add(itemData.id);
        player.shieldId = itemData.id;
        break;
    }
    
  }
  
  void HandleShipPurchase() {
    PlayerDataManager pdm = GameObject.FindGameObjectWithTag("pdm").GetComponent<PlayerDataManager>();
    Catalog c = GameObject.FindGameObjectWithTag("catalog").GetComponent<Catalog>();
    
    ShipData shipdata = c.playerShipInfo[itemid];
    
    if(pdm.credits < shipdata.cost) {
      SendMessageUpwards("ShowDialog", "Can't afford this.");
      return;
    }
    
    pdm.credits -= shipdata.cost;
    
    // A new ship starts from the catalog's blank layout and becomes the current ship.
    ShipInfo newShipInfo = c.BlankShipForId(itemid);    
    pdm.ships.Add(newShipInfo);
    
    pdm.currentShip = pdm.ships.IndexOf(newShipInfo);
    
  }
}
