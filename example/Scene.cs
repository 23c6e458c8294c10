// The engine's part: builds the scene that Unity would load for the game, with blank placeholders
// for the art. Prefabs are templates that only Instantiate brings into play; the rest is live from
// the first frame.
using System.Collections.Generic;
using UnityEngine;

public static class Scene {
  public static void Build() {
    // The camera sits 10 units back from the play plane; the tests expect it at (8, 0, -10) when
    // the ship starts at (8, 0).
    GameObject cam = Make("Main Camera", null, 0, 0, -10);
    // Camera.main finds the camera by this tag.
    cam.tag = "MainCamera";
    cam.AddComponent<PlayerFollower>();

    // At z 50 the starfield lies behind everything else the camera sees. With scale 4 the tests
    // expect its x to be the camera's x divided by 4.
    GameObject stars = Shown("starfield", null, 0, 0, 50);
    stars.transform.localScale = new Vector3(400, 400, 1);
    stars.AddComponent<StarCamera>().scale = 4;

    // The catalog must exist first, because the player data below takes its starting ship from it.
    Catalog catalog = BuildCatalog();

    GameObject data = Make("player data", null, 0, 0);
    data.tag = "pdm";
    PlayerDataManager pdm = data.AddComponent<PlayerDataManager>();
    pdm.credits = 1000;
    pdm.availableCargoSpace = 20;
    // The player starts with a single ship, a blank hull 0, which is the courier.
    pdm.ships = new List<ShipInfo> { catalog.BlankShipForId(0) };

    BuildHud(cam);

    // The title screen is live from the first frame. Its start button sits at (0, -2) relative to
    // it.
    GameObject title = Make("title", null, 0, 0);
    title.AddComponent<TitleGUI>();
    Text(title, "title text", "fly, fight and trade\nacross eight systems", 0, 2);
    ButtonObject(title, "start", 0, -2);
  }

  static GameObject Make(string name, GameObject parent, float x, float y, float z = 0) {
    GameObject go = new GameObject(name);
    // The parent goes on before the position is set, so x, y and z are local to the parent.
    if (parent != null) go.transform.parent = parent.transform;
    go.transform.localPosition = new Vector3(x, y, z);
    return go;
  }

  /// <summary>A template; parts go below it before they get their components, so none of them wakes.</summary>
  static GameObject Prefab(string name, float z = 0) {
    GameObject go = Make(name, null, 0, 0, z);
    Loop.MakePrefab(go);
    return go;
  }

  static GameObject Shown(string name, GameObject parent, float x, float y, float z = 0) {
    GameObject go = Make(name, parent, x, y, z);
    go.AddComponent<MeshRenderer>();
    return go;
  }

  static TextMesh Text(GameObject parent, string name, string text, float x, float y, float z = 0) {
    TextMesh mesh = Make(name, parent, x, y, z).AddComponent<TextMesh>();
    mesh.text = text;
    return mesh;
  }

  static AudioSource Sound(GameObject go, float length, bool loop = false) {
    AudioSource sound = go.AddComponent<AudioSource>();
    sound.length = length;
    sound.loop = loop;
    return sound;
  }

  static void ButtonObject(GameObject parent, string name, float x, float y) {
    GameObject go = Shown(name, parent, x, y);
    go.AddComponent<Button>();
    // The label sits 0.1 nearer the camera than the button, so it shows in front of it.
    Text(go, name + " label", name, 0, 0, -0.1f);
  }

  static void Solid(GameObject go, float radius, bool trigger) {
    Collider c = go.AddComponent<Collider>();
    c.radius = radius;
    c.isTrigger = trigger;
  }

  static ShipData Hull(int id, string name, int cost, int guns, int engines, int[] usableGuns) {
    return new ShipData { id = id, name = name, cost = cost, numGuns = guns, numEngines = engines,
                          usableGuns = usableGuns, usableEngines = new[] { 0, 1 }, usableShields = new[] { 0 } };
  }

  static ItemData Entry(int id, string name, int cost) {
    return new ItemData { id = id, name = name, cost = cost };
  }

  static Catalog BuildCatalog() {
    GameObject go = Make("catalog", null, 0, 0);
    go.tag = "catalog";
    Catalog c = go.AddComponent<Catalog>();
    c.playerShipInfo = new List<ShipData> {
      Hull(0, "courier", 500, 1, 1, new[] { 0 }),
      Hull(1, "gunship", 1500, 2, 2, new[] { 0, 1 })
    };
    c.gunData = new List<ItemData> { Entry(0, "pulse laser", 100), Entry(1, "heavy laser", 800) };
    c.engineData = new List<ItemData> { Entry(0, "ion engine", 100), Entry(1, "fusion engine", 600) };
    c.shieldData = new List<ItemData> { Entry(0, "deflector", 400) };

    // Every ship template below shares this one explosion template.
    GameObject explosion = Prefab("explosion");
    explosion.AddComponent<MeshRenderer>();
    explosion.AddComponent<Explosion>().explosionSound = Sound(explosion, 1);

    c.guns = new[] { GunPrefab("pulse laser", 5, 4), GunPrefab("heavy laser", 12, 2) };
    c.engines = new[] { EnginePrefab("ion engine", 0.4f), EnginePrefab("fusion engine", 0.8f) };
    c.shields = new[] { ShieldPrefab() };
    c.playerShips = new[] { ShipPrefab("courier", true, 1, 1, 50, 20, explosion), ShipPrefab("gunship", true, 2, 2, 100, 18, explosion) };
    c.pirateShips = new[] { ShipPrefab("raider", false, 1, 1, 20, 12, explosion), ShipPrefab("marauder", false, 2, 1, 40, 10, explosion) };
    c.stations = new[] { StationPrefab() };
    c.warps = new[] { WarpPrefab() };
    c.baseCrate = CratePrefab();

    // Each per-level array holds one entry per system, eight in all, to match the eight systems on
    // the jump screen. The index is the level.
    c.stationsPerLevel = new[] { 2, 3, 2, 3, 4, 2, 3, 4 };
    c.startingPiratesPerLevel = new[] { 3, 4, 4, 5, 5, 6, 6, 7 };
    c.startingCargoPerLevel = new[] { 6, 6, 7, 7, 8, 8, 9, 9 };
    // The leading 20f makes this a float array, and the whole numbers after it convert to float.
    c.crateSpawnRatePerLevel = new[] { 20f, 20, 18, 18, 16, 16, 14, 14 };
    c.pirateSpawnRatePerLevel = new[] { 60f, 55, 50, 45, 40, 35, 30, 25 };
    c.pirateShipDefaults = new List<PirateOptions>();
    // Systems 0 and 1 offer pirates only the one-gun hull with shieldId -1. From system 2 on, a
    // two-gun hull with shield 0 is added.
    for (int level = 0; level < 8; level++) {
      PirateOptions options = new PirateOptions { ships = new List<ShipInfo>() };
      options.ships.Add(new ShipInfo { id = 0, gunIds = new[] { 0 }, engineIds = new[] { 0 }, shieldId = -1 });
      if (level > 1) options.ships.Add(new ShipInfo { id = 1, gunIds = new[] { 0, 1 }, engineIds = new[] { 0 }, shieldId = 0 });
      c.pirateShipDefaults.Add(options);
    }
    return c;
  }

  static GameObject GunPrefab(string name, int damage, float rate) {
    GameObject go = Prefab(name);
    ParticleEmitter emitter = Make("emitter", go, 0, 0).AddComponent<ParticleEmitter>();
    emitter.speed = 60;
    emitter.rate = rate;
    emitter.range = 60;
    Laser laser = go.AddComponent<Laser>();
    laser.bulletEmitter = emitter;
    laser.damage = damage;
    laser.sound = Sound(go, 0.2f);
    return go;
  }

  static GameObject EnginePrefab(string name, float force) {
    GameObject go = Prefab(name);
    Engine engine = go.AddComponent<Engine>();
    engine.force = force;
    engine.exhaust = go.AddComponent<ParticleSystem>();
    engine.sound = Sound(go, 1, true);
    return go;
  }

  static GameObject ShieldPrefab() {
    GameObject go = Prefab("deflector");
    Shields shields = go.AddComponent<Shields>();
    shields.maxShields = 30;
    shields.currentShields = 30;
    shields.regenRate = 0.05f;
    return go;
  }

  static GameObject ShipPrefab(string name, bool isPlayer, int guns, int engines, float health, float speedLimit, GameObject explosion) {
    GameObject go = Prefab(name);
    go.AddComponent<MeshRenderer>();
    go.AddComponent<Rigidbody>();
    // Ships get a solid collider, while stations, gates and crates get only triggers.
    Solid(go, 1, false);
    Ship ship = go.AddComponent<Ship>();
    ship.isPlayer = isPlayer;
    ship.maxHealth = health;
    ship.speedLimit = speedLimit;
    ship.maxHyperCharge = 100;
    ship.hyperRegenPerSecond = 0.5f;
    ship.hyperSpeed = 60;
    ship.hyperForce = 1;
    ship.explosionPrefab = explosion;
    ship.guns = new Laser[guns];
    ship.gunPoints = new GameObject[guns];
    // Gun points are 0.6 apart and centred on the ship: one gun sits at x 0, two sit at -0.3 and
    // 0.3. Engine points follow the same rule behind the ship.
    for (int i = 0; i < guns; i++) ship.gunPoints[i] = Make("gun point " + i, go, 0.6f * i - 0.3f * (guns - 1), 1.2f);
    ship.engines = new Engine[engines];
    ship.enginePoints = new GameObject[engines];
    for (int i = 0; i < engines; i++) ship.enginePoints[i] = Make("engine point " + i, go, 0.6f * i - 0.3f * (engines - 1), -1.2f);
    ship.hyperspeedEmitter = Make("hyper glow", go, 0, -1.5f).AddComponent<ParticleSystem>();
    ship.hyperspeedSound = Sound(go, 1, true);
    // Only player ships get a controller and a cargo hold. Pirate templates leave cargo unset.
    if (isPlayer) {
      go.AddComponent<PlayerController>().ship = ship;
      ship.cargo = go.AddComponent<Cargo>();
    }
    return go;
  }

  static GameObject StationPrefab() {
    GameObject go = Prefab("station");
    go.AddComponent<MeshRenderer>();
    Solid(go, 5, true);
    Station station = go.AddComponent<Station>();
    station.nameLabel = Text(go, "station name", "", 0, 6);
    station.uiPrefab = StationScreenPrefab();
    return go;
  }

  static GameObject WarpPrefab() {
    GameObject go = Prefab("warp gate");
    Solid(go, 5, true);
    Warp warp = go.AddComponent<Warp>();
    warp.drawable = Shown("gate ring", go, 0, 0);
    warp.nameLabel = Text(go, "gate name", "", 0, 6);
    warp.warpGuiPrefab = JumpScreenPrefab();
    return go;
  }

  static GameObject CratePrefab() {
    GameObject go = Prefab("crate");
    go.AddComponent<MeshRenderer>();
    go.AddComponent<Rigidbody>();
    Solid(go, 1, true);
    Crate crate = go.AddComponent<Crate>();
    crate.item = new Item();
    crate.onPickup = Sound(go, 0.3f);
    return go;
  }

  static GameObject DialogPrefab() {
    // At z -2 the dialog is nearer the camera than the station screen at z 0.
    GameObject go = Prefab("dialog", -2);
    go.AddComponent<MeshRenderer>();
    go.AddComponent<Dialog>().label = Text(go, "dialog text", "", 0, 1);
    ButtonObject(go, "ok", 0, -1);
    return go;
  }

  static UpgradeButton UpgradeButtonObject(GameObject parent, string name, float x, float y) {
    GameObject go = Shown(name, parent, x, y);
    UpgradeButton b = go.AddComponent<UpgradeButton>();
    b.nameLabel = Text(go, "label", "", 0, 0.4f);
    b.cost = Text(go, "cost", "", 0, -0.4f);
    b.ownedIndicator = Shown("fitted", go, -1.5f, 0);
    b.invalidCover = Shown("invalid", go, 0, 0, -0.1f);
    return b;
  }

  /// <summary>Button 0 empties the slot; button i is the item with id i - 1.</summary>
  static UpgradeSlot SlotObject(GameObject parent, string type, int slot, int items, float x, float y) {
    GameObject go = Make(type + " slot " + slot, parent, x, y);
    UpgradeSlot s = go.AddComponent<UpgradeSlot>();
    s.slotLabel = Text(go, "slot label", "", 0, 1.2f);
    // There is one extra button for the empty choice. Names such as "gun 0 1" mean slot 0, item id
    // 1, and the tests click buttons by these names. The buttons stack downwards 2 units apart.
    s.buttons = new UpgradeButton[items + 1];
    for (int i = 0; i <= items; i++) {
      s.buttons[i] = UpgradeButtonObject(go, type + " " + slot + " " + (i == 0 ? "empty" : (i - 1).ToString()), 0, -2 * i);
    }
    return s;
  }

  static GameObject StationScreenPrefab() {
    GameObject go = Prefab("station screen");
    StationGUI gui = go.AddComponent<StationGUI>();
    gui.dialogPrefab = DialogPrefab();
    gui.nameLabel = Text(go, "station screen name", "", 0, 10);
    gui.click = Sound(go, 0.1f);
    // There is one button per hull in playerShipInfo.
    gui.ships = new[] { UpgradeButtonObject(go, "hull 0", -16, 6), UpgradeButtonObject(go, "hull 1", -16, 2) };
    // The item counts per slot, 2, 2 and 1, match the entries in engineData, gunData and
    // shieldData.
    gui.engineSlots = new[] { SlotObject(go, "engine", 0, 2, -8, 6), SlotObject(go, "engine", 1, 2, -8, -3) };
    gui.gunSlots = new[] { SlotObject(go, "gun", 0, 2, 1, 6), SlotObject(go, "gun", 1, 2, 1, -3) };
    gui.shieldSlot = SlotObject(go, "shield", 0, 1, 10, 6);
    ButtonObject(go, "undock", 16, -9);
    return go;
  }

  static GameObject JumpScreenPrefab() {
    GameObject go = Prefab("jump screen");
    WarpGUI gui = go.AddComponent<WarpGUI>();
    gui.planetLabels = new TextMesh[8];
    for (int i = 0; i < 8; i++) {
      // Systems 0-3 go in a left column at x -8 and systems 4-7 in a right column at x 4, each at
      // y 6, 2, -2 and -6. Each jump button sits 4 units right of its label.
      float x = i < 4 ? -8 : 4, y = 6 - 4 * (i % 4);
      gui.planetLabels[i] = Text(go, "system " + i, "", x, y);
      ButtonObject(go, "jump " + i, x + 4, y);
    }
    ButtonObject(go, "cancel", 0, -10);
    return go;
  }

  static GameObject Marker(string name) {
    GameObject go = Prefab(name);
    go.AddComponent<MeshRenderer>();
    return go;
  }

  static ProgressBar Bar(GameObject parent, string name, float y) {
    // Bars hang on the camera at z 5 like the rest of the HUD. The fill sits 1 unit right of the
    // bar's origin.
    GameObject go = Make(name + " bar", parent, -4.5f, y, 5);
    ProgressBar bar = go.AddComponent<ProgressBar>();
    bar.label = Text(go, name + " label", name, 0, 0);
    bar.filler = Shown(name + " fill", go, 1, 0);
    return bar;
  }

  /// <summary>The HUD rides on the camera, 5 units in front of it.</summary>
  static void BuildHud(GameObject cam) {
    Radar radar = Shown("radar", cam, 3.8f, -1.9f, 5).AddComponent<Radar>();
    radar.enemyMarkerPrefab = Marker("pirate marker");
    radar.crateMarkerPrefab = Marker("crate marker");
    radar.stationMarkerPrefab = Marker("station marker");
    radar.warpMarkerPrefab = Marker("warp marker");
    radar.systemName = Text(cam, "system name", "", -4.5f, 2.6f, 5);
    radar.locMesh = Text(cam, "location", "", -4.5f, 2.3f, 5);
    radar.credMesh = Text(cam, "credits", "", -4.5f, 2.0f, 5);
    radar.cargoMesh = Text(cam, "cargo", "", -4.5f, 1.7f, 5);
    radar.hyperBar = Bar(cam, "hyper", -1.8f);
    radar.healthBar = Bar(cam, "hull", -2.1f);
    radar.shieldsBar = Bar(cam, "shield", -2.4f);
  }
}
