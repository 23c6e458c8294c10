/*
 * Runs each star system as its own level. Static arrays hold one lazily created manager and one
 * generated name per system, and sm_currentLevel selects the live one. CreateNewScene spawns
 * stations, pirates, crates, the player and a warp from catalog tables indexed by level. While
 * running, Update keeps spawning crates and pirates at fixed intervals. Leaving a level pauses it
 * and Clear hides or destroys its pirates and crates; Resume later reactivates or regenerates them
 * and respawns the player. The Catalog and PlayerDataManager are found by the "catalog" and "pdm"
 * tags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpaceSceneManager : MonoBehaviour {
  /// <summary>
  /// Null until GenerateNames runs, then holds one name per level slot.
  /// </summary>
  public static string[] sm_systemNames;
  /// <summary>
  /// One slot per system, filled lazily by GetLevel; GenerateNames makes one name per slot.
  /// </summary>
  public static SpaceSceneManager[] sm_levels = new SpaceSceneManager[] {null, null, null, null, null, null, null, null}; 
  /// <summary>
  /// Index into sm_levels of the live level.
  /// </summary>
  public static int sm_currentLevel = 0; 
  
  /// <summary>
  /// This manager's index into sm_levels and into the per-level catalog tables.
  /// </summary>
  public int level; 
  
  
  public string systemName; 
  private Catalog m_catalog;


  /// <summary>
  /// Seconds between timed crate spawns, read from the catalog by SetBaseData.
  /// </summary>
  public float crateSpawnRate;
  /// <summary>
  /// Seconds between timed pirate spawns, read from the catalog by SetBaseData.
  /// </summary>
  public float pirateSpawnRate;
  
  public Warp warp;
  public List<Station> stations;
  public List<Ship> pirates;
  public List<Crate> crates;
  public Ship player;
  
  /// <summary>
  /// The setters below keep at most one of these two set; SpawnPlayer places the player beside
  /// whichever is set.
  /// </summary>
  public Station visitingStation;
  public Warp visitingWarp; 

  /// <summary>
  /// Update spawns nothing while this is false.
  /// </summary>
  public bool running;
  
  /// <summary>
  /// Time accumulated toward the next timed spawn; any remainder carries over to the next interval.
  /// </summary>
  float m_lastCrateSpawn;
  float m_lastPirateSpawn;

  
  /// <summary>
  /// When true, Resume builds fresh pirates and crates instead of reactivating the old ones;
  /// Clear(true) sets it.
  /// </summary>
  bool needsRegen = true; 

  
  void Start () {
    
	
  }
  
  public static void GenerateNames() {
    // Names are generated once; later calls keep the existing names.
    if (sm_systemNames == null) {
      sm_systemNames = new string[sm_levels.Length]; 
      
      for( int i = 0; i < sm_systemNames.Length; i++) {
        sm_systemNames[i] =  NameGenerator.GetName();
      }
    }
  }

  void Update () {
    if (!running) {
      return;   
    }
       
    m_lastCrateSpawn += Time.deltaTime;
    m_lastPirateSpawn += Time.deltaTime;
    
    // The while loop catches up when one frame spans several intervals: rate 2 with 5.5
    // accumulated spawns two crates and leaves 1.5.
    while (m_lastCrateSpawn > crateSpawnRate) {
      SpawnCrate();
      m_lastCrateSpawn -= crateSpawnRate; 
    }
    
    while (m_lastPirateSpawn > pirateSpawnRate) {
      SpawnPirate();
      m_lastPirateSpawn -= pirateSpawnRate;
    }

  }
  
  
  public void SetVisitingStation(Station s) {
    visitingStation = s;  
    visitingWarp = null;
  }
  
  public void SetVisitingWarp(Warp w) {
    visitingWarp = w;
    visitingStation = null;
  }
  
  //level stuff
  
  
  public static SpaceSceneManager GetLevel(int lvl, bool createIfNull) {
    // With createIfNull false, a level that was never built returns null.
    if(sm_levels[lvl] == null && createIfNull) {
      sm_levels[lvl] = CreateNewScene(lvl);
    }
    return sm_levels[lvl];
  } 
  
  public static SpaceSceneManager GetCurrentLevel(bool createIfNull) {
    return GetLevel(sm_currentLevel, createIfNull); 
  }
  
  public static SpaceSceneManager SetCurrentLevel(int lvl) {
    // The outgoing level is paused and its pirates and crates destroyed, so coming back later
    // regenerates them.
    if(sm_levels[sm_currentLevel] != null) {
      sm_levels[sm_currentLevel].PauseAll();
      sm_levels[sm_currentLevel].Clear(true); 
    }
    
    sm_currentLevel = lvl;
    // The target level is built on its first visit and then resumed; a freshly built level also
    // goes through Resume.
    SpaceSceneManager nextSceneManager = GetCurrentLevel(true);
    nextSceneManager.Resume();
    return nextSceneManager;
    
  }
  
  public static SpaceSceneManager CreateNewScene(int lvl) {
    GenerateNames();
    
    Debug.Log("Creating scene for level " + lvl);
    GameObject sceneMan = new GameObject("space scene manager : level " + lvl);
    SpaceSceneManager man = sceneMan.AddComponent<SpaceSceneManager>();
    
    // Each level takes the name stored at its own index.
    man.systemName = sm_systemNames[lvl]; 
    
    // The new scene spawns its own pirates and crates below, so Resume must not build them again.
    man.needsRegen = false;  
    man.level = lvl;
    
    // Spawn rates are read before running is set, and stations are spawned before the warp so the
    // warp can keep its distance from them.
    man.SetBaseData();
   
    
    man.SpawnStations();
    man.SpawnInitialNPCs();
    man.SpawnMiscCrates();
    man.SpawnPlayer();
    man.SpawnWarp();
    
    man.running = true; 
    
    return man;
  }
  
  
  public void SetBaseData() {
    
    crateSpawnRate = GetCatalog().crateSpawnRatePerLevel[level];
    pirateSpawnRate = GetCatalog().pirateSpawnRatePerLevel[level];
  }
  
  public void SetCameraFollow() {
    // The first PlayerFollower found is pointed at the current player.
    PlayerFollower pf = FindObjectOfType(typeof(PlayerFollower)) as PlayerFollower;
    pf.player = player;
    
  }
  
  public void PauseAll() {
    // Only stops timed spawning; objects stay active until Clear hides or destroys them.
    running = false;   
    
    
  }
  
  public void Resume() {
    foreach(Station s in stations) {
      s.gameObject.SetActiveRecursively(true);
    }
    
    warp.gameObject.SetActiveRecursively(true);
    // Resetting showingGUI lets the warp open its menu again on the next entry.
    warp.showingGUI = false;
    
    // After Clear(true) the lists were emptied, so new ones are spawned; after Clear(false) the
    // hidden objects are reactivated.
    if (needsRegen) {
      SpawnInitialNPCs();
      SpawnMiscCrates();
      needsRegen = false;
    }
    else {
      foreach(Ship p in pirates) {
        p.gameObject.SetActiveRecursively(true);
      }
      
      foreach(Crate c in crates) {
        c.gameObject.SetActiveRecursively(true);
      }
      
    }
    
    // SpawnPlayer runs before the visiting fields are cleared, so the new player appears beside
    // the station or warp just left.
    if(player == null) {
      SpawnPlayer();   
    }
    
    SetCameraFollow();
    visitingStation = null;
    visitingWarp = null;
    
    running = true;
  }
  
  public void Clear(bool shouldDestroy) {
    needsRegen = shouldDestroy;
    
    if (shouldDestroy) {
      foreach(Ship p in pirates) {
        Destroy(p.gameObject);
      }
      pirates.Clear();
      
      foreach(Crate c in crates) {
        Destroy(c.gameObject);
      }
      crates.Clear();
    }
    else {
      foreach(Ship p in pirates) {
        p.gameObject.SetActiveRecursively(false);
      }
      
      foreach(Crate c in crates) {
        c.gameObject.SetActiveRecursively(false);
      }
      
    }
    // Stations and the warp are only hidden in both cases, because they persist for the level's
    // lifetime.
    foreach(Station s in stations) {
      s.gameObject.SetActiveRecursively(false);  
    }
    
    warp.gameObject.SetActiveRecursively(false);  
    
    if(player != null) {
      //also delete player, since we will create a new player when we resume;
      Destroy(player.gameObject);     
    }
  }
  
  
  
  
  
  Catalog GetCatalog() {
    // Looked up once by tag, then cached.
    if(m_catalog == null) {
      m_catalog = GameObject.FindGameObjectWithTag("catalog").GetComponent<Catalog>();
    }
    return m_catalog; 
  }

  
  public void SpawnStations() {
    stations = new List<Station>();
    // Positions are redrawn until they are at least 300 units from every earlier station; x is
    // drawn from -1000 to 500 and y from -1000 to 1000.
    int stationCount = GetCatalog().stationsPerLevel[level];
    
    for (int i = 0; i < stationCount; i++) {
      Vector3 position = new Vector3(Random.Range(-1000,500), 
                                     Random.Range(-1000,1000), 
                                     0);
      
      while (TooNearExistingStation(position)) {
        position = new Vector3(Random.Range(-1000,500), 
                               Random.Range(-1000,1000), 
                               0);
      }
      
      // Every station uses the first catalog station prefab and takes the system name followed by
      // its index.
      GameObject stationObj = Instantiate (GetCatalog().stations[0]) as GameObject;
      stationObj.transform.position = position;
      Station s = stationObj.GetComponent<Station>();
      s.SetName(systemName + " " + i);
      stations.Add(s);
    }
    
    
   
  }
  
  public bool TooNearExistingStation(Vector3 pos) {
    foreach(Station s in stations) {
      Vector3 sPos = s.transform.position;
      Vector3 dif = sPos - pos;
      // Returns true as soon as any station lies closer than 300 units.
      if (dif.magnitude < 300) {
             return true;
      }
    }
    
    return false; 
  }
  
  public void SpawnWarp() {
    Vector3 position = new Vector3(Random.Range(-700,700), 
                                   Random.Range(-700,700), 
                                   0);
    
    // The warp is kept at least 300 units from every station, inside a 700-unit square around the
    // origin.
    while (TooNearExistingStation(position)) {
      position = new Vector3(Random.Range(-700,700), 
                             Random.Range(-700,700), 
                             0);
    }
    
    GameObject warpObj = Instantiate(GetCatalog().warps[0]) as GameObject;
    warpObj.transform.position = position;
    warp = warpObj.GetComponent<Warp>();
    warp.SetName(systemName+"\nwarp");
  }

  
  public void SpawnInitialNPCs() {
    // Replaces the pirate list, then spawns the catalog's starting pirate count for this level.
    pirates = new List<Ship>();
    int npcCount = GetCatalog().startingPiratesPerLevel[level];
    
    for (int i = 0; i < npcCount; i++) {
      SpawnPirate();      
    }
  }
  
  void SpawnPirate() {
    // A random layout for this level supplies the prefab id and the per-slot gun and engine ids.
    ShipInfo pirate = GetCatalog().pirateShipDefaults[level].GetRandom();
    GameObject pirateObj = Instantiate (GetCatalog().pirateShips[pirate.id]) as GameObject;
    Vector3 position = new Vector3( Random.Range(-700,700),
                                    Random.Range(-700,700),
                                    0);
    pirateObj.transform.localPosition = position; 
    Ship s = pirateObj.GetComponent<Ship>();
    
    // Each gun and engine point on the prefab gets the catalog part named by the matching index in
    // the layout's id arrays.
    for(int j = 0; j < s.gunPoints.Length; j++) {
      GameObject gunObj = Instantiate(GetCatalog().guns[pirate.gunIds[j]]) as GameObject;
      s.SetGunAtIndex(j, gunObj.GetComponent<Laser>());
    }
    
    
    for(int j = 0; j < s.enginePoints.Length; j++) {
      GameObject engineObj = Instantiate(GetCatalog().engines[pirate.engineIds[j]]) as GameObject;
      s.SetEngineAtIndex(j, engineObj.GetComponent<Engine>());
    }
    
    // Shield id -1 means the pirate gets no shield.
    if(pirate.shieldId != -1) {
      GameObject shields = Instantiate(GetCatalog().shields[pirate.shieldId]) as GameObject;
      s.SetShield(shields.GetComponent<Shields>());
    }
    
    pirates.Add(s);
  }
  
  public void SpawnMiscCrates() {
    
    
    crates = new List<Crate>();
    int count = GetCatalog().startingCargoPerLevel[level];
    
    
    for (int i = 0; i < count; i++) {
      SpawnCrate();
    }
  }
  
  /// <summary>
  /// Timed crates appear at rest within 500 units of the origin.
  /// </summary>
  void SpawnCrate() {
    Vector3 position = new Vector3(Random.Range(-500,500), 
                                     Random.Range(-500,500), 0);
    SpawnCrate(position, Vector3.zero, 0);
  }
  
  void SpawnCrate(Vector3 pos, Vector3 force, float rot) {
    GameObject nextCrate = Instantiate(GetCatalog().baseCrate) as GameObject; 
    
    nextCrate.transform.localPosition = pos;
    nextCrate.rigidbody.velocity = force;
    nextCrate.rigidbody.angularVelocity = new Vector3(0, 0, rot);
    
    
    Crate cr = nextCrate.GetComponent<Crate>();
    CargoGenerator.FillCargoForLevel(cr, sm_currentLevel);
    
    crates.Add(cr);
  }
  
  
  public void StartRespawn(Vector3 pos) {
    StartCoroutine(RespawnAtStation(pos));
  }
  
  /// <summary>
  /// Destroys the player and waits 2.5 seconds. It then spawns a new player 8 units along x from
  /// the station nearest the given position, and resets the used cargo space.
  /// </summary>
  public IEnumerator RespawnAtStation(Vector3 currentPos) {
    Station closest = GetClosestStation(currentPos);
    
    Destroy(player.gameObject);
    yield return new WaitForSeconds(2.5f);
    
    player = null;
    SpawnPlayer();
    player.transform.position = new Vector3(8,0,0) + closest.transform.position;
    SetCameraFollow();

    PlayerDataManager pdm = GameObject.FindGameObjectWithTag("pdm").GetComponent<PlayerDataManager>();
    pdm.usedCargoSpace = 0;

  }
  
  public Station GetClosestStation(Vector3 pos) {
    // Starts from the first station, so the list must not be empty; on a tie the earlier station
    // wins.
    Station closest = stations[0];
    float closestMag = (closest.transform.position - pos).magnitude;
    
    foreach(Station s in stations) {
      float curMag = (s.transform.position - pos).magnitude;
      if(curMag < closestMag) {
        closest = s;
        closestMag = curMag;
      }
    }
    
    return closest;
  }
  
  public void SpawnPlayer() {
    Debug.Log("Creating new player");

    PlayerDataManager pdm = GameObject.FindGameObjectWithTag("pdm").GetComponent<PlayerDataManager>();
    
    // The current ship's catalog id selects the player prefab.
    int id = pdm.ships[pdm.currentShip].id;

    GameObject playerObject = Instantiate (GetCatalog().playerShips[id]) as GameObject;
    playerObject.name = "player";
    // The default spawn is 8 units along x from the origin, shifted by the visited station or warp
    // when one is set.
    Vector3 position = new Vector3(8, 0, 0);
    
    if (visitingStation != null) {
      position = position + visitingStation.transform.localPosition;
    }
    else if (visitingWarp != null) {
      
      position = position + visitingWarp.transform.localPosition;
    }
    
    playerObject.transform.localPosition = position;
    Ship playerCtrl = playerObject.GetComponent<Ship>();
    
    // Empty slots (-1) are skipped and count only advances on filled ones, so parts pack into the
    // lowest points: gun ids {-1, 3} put gun 3 at index 0.
    int count = 0;
    foreach(int gunId in pdm.ships[pdm.currentShip].gunIds) {
      if (gunId == -1) continue;
      
      GameObject gun = Instantiate(GetCatalog().guns[gunId]) as GameObject;
      
      playerCtrl.SetGunAtIndex(count, gun.GetComponent<Laser>());
      count++; 
    }

    count = 0;
    foreach(int engineId in pdm.ships[pdm.currentShip].engineIds) {
      if (engineId == -1) continue;
      
      GameObject engineObject = Instantiate(GetCatalog().engines[engineId]) as GameObject;
      playerCtrl.SetEngineAtIndex(count, engineObject.GetComponent<Engine>()); 
      
      count++;
    }
    
    int shieldId = pdm.ships[pdm.currentShip].shieldId;
    
    if (shieldId != -1) {
      GameObject shieldObject = Instantiate(GetCatalog().shields[shieldId]) as GameObject;
      playerCtrl.SetShield(shieldObject.GetComponent<Shields>());
    }
    
    
    
 
    
    player = playerCtrl;
    
    
  }
  
  public void RemovePirate(Ship s) {
    pirates.Remove(s);  
  }
  
  public void RemoveCrate(Crate c) {
    crates.Remove(c);  
  }
  
  /// <summary>
  /// Drops three crates at pos, each with a random velocity of up to 4 units and a spin between
  /// -180 and 180.
  /// </summary>
  public void DropLootAtPosition(Vector3 pos) {
    for (int i = 0; i < 3; i++) {
      Vector2 randomCircle = Random.insideUnitCircle * 4;
      Vector3 spd = new Vector3(randomCircle.x, randomCircle.y);
      float rot = Random.Range(-180, 180);
      
      SpawnCrate(pos, spd, rot);
    }
  }
}
