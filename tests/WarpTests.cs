/*
 * Checks the warp gate, jumps between systems, the radar and HUD, and system naming. Jump puts the
 * player on the gate, lets two frames pass, captures the screen, then clicks a jump screen button
 * and runs one more frame. Live counts objects in play that carry a given component, leaving out
 * the player's ship.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WarpTests : GameTest {
  static string Jump(string button) {
    Player.transform.position = Level.warp.transform.position;
    return Play("run 2\nshow\nclick " + button + "\nrun 1\n");
  }

  static int Live<T>() where T : Component {
    return GameObject.all.Count(g => g.Live && g.GetComponent<T>() != null && g.GetComponent<PlayerController>() == null);
  }

  [Fact]
  public void TheGateOpensTheJumpScreenAndAJumpBuildsThatSystem() {
    StartInEmptySpace();
    string screen = Jump("jump 3");
    foreach (string name in SpaceSceneManager.sm_systemNames) Assert.Contains("\"" + name + "\"", screen);
    Assert.Equal(3, SpaceSceneManager.sm_currentLevel);
    Assert.Equal(SpaceSceneManager.sm_systemNames[3], Level.systemName);
    Assert.Contains("\"" + SpaceSceneManager.sm_systemNames[3] + "\"", Play("show\n"));
    Assert.Equal(Catalog.stationsPerLevel[3], Level.stations.Count);
    Assert.Equal(Catalog.startingPiratesPerLevel[3], Live<Ship>());
    Assert.Equal(new Vector3(8, 0, 0), Player.transform.position);
  }

  [Fact]
  public void AJumpBackBringsTheVisitedSystemWithOneFreshSetOfPiratesAndCrates() {
    StartInEmptySpace();
    List<Station> stations = Level.stations;
    Ship pirate = Level.pirates[0];
    Jump("jump 3");
    // Going to 3 and back to 0 keeps the same stations list but replaces the pirates with one
    // fresh set. A second jump to 0 leaves the counts at the starting numbers rather than adding
    // another set.
    Jump("jump 0");
    Assert.Same(stations, Level.stations);
    Assert.True(pirate == null);
    Assert.Equal(Catalog.startingPiratesPerLevel[0], Level.pirates.Count);
    Assert.Equal(Level.pirates.Count, Live<Ship>());
    Assert.Equal(Level.crates.Count, Live<Crate>());
    Jump("jump 0");
    Assert.Equal(Catalog.startingPiratesPerLevel[0], Live<Ship>());
    Assert.Equal(Catalog.startingCargoPerLevel[0], Live<Crate>());
  }

  [Fact]
  public void CancelReturnsToTheSameSystemBesideTheGate() {
    StartInEmptySpace();
    Ship pirate = Level.pirates[0];
    Vector3 at = pirate.transform.position;
    // Cancel leaves system 0 and its pirates untouched and sets the player 8 units right of the
    // gate.
    Jump("cancel");
    Assert.Equal(0, SpaceSceneManager.sm_currentLevel);
    Assert.Same(pirate, Level.pirates[0]);
    Assert.True(pirate.gameObject.Live);
    Assert.Equal(at, pirate.transform.position);
    Assert.Equal(Level.warp.transform.position + new Vector3(8, 0, 0), Player.transform.position);
    Assert.Null(Find<WarpGUI>("jump screen(Clone)"));
  }

  static void AssertAt(float x, float y, GameObject marker) {
    Assert.True(marker.Live);
    Assert.Equal(x, marker.transform.localPosition.x, 3);
    Assert.Equal(y, marker.transform.localPosition.y, 3);
  }

  [Fact]
  public void TheRadarMarksWhatIsInRangeAndPinsStationsAndTheGateToItsEdge() {
    StartInEmptySpace();
    Radar radar = Find<Radar>("radar");
    Place(Level.crates[0], 150, 0);
    Place(Level.crates[1], 0, 301);
    Place(Level.pirates[0], -200, 0);
    Place(Level.stations[0], 0, 600);
    Place(Level.stations[1], 0, -30);
    Place(Level.warp, 900, 0);
    Player.currentHealth = Player.maxHealth / 2;
    Play("keys F\nrun 10\nkeys\n");
    // Ten frames of F leave the hyper bar near 0.9 but move the ship, so it is put back and
    // stopped to keep the placed offsets true.
    Player.transform.position = new Vector3(2000, 2000, 0);
    Player.rigidbody.velocity = Vector3.zero;
    string screen = Play("run 1\nshow\n");
    // Radar offsets are divided by 600: the crate at 150 gives 0.25 and the pirate at -200 gives
    // -1/3, while the crate at 301 is out of range. Stations and the gate are pinned to 0.5, so
    // 600 and 900 both give 0.5, and the station at -30 gives -0.05.
    AssertAt(0.25f, 0, radar.crateMarkers[0]);
    Assert.False(radar.crateMarkers[1].Live);
    AssertAt(-1 / 3f, 0, radar.enemyMarkers[0]);
    Assert.False(radar.enemyMarkers[1].Live);
    AssertAt(0, 0.5f, radar.stationMarkers[0]);
    AssertAt(0, -0.05f, radar.stationMarkers[1]);
    AssertAt(0.5f, 0, radar.warpMarker);
    Vector3 p = Player.transform.position;
    Assert.Contains(string.Format("\"loc: {0:0,000}:{1:0,000}\"", p.x, p.y), screen);
    Assert.Contains("\"credits: 0,001,000\"", screen);
    Assert.Contains("\"" + Level.systemName + "\"", screen);
    Assert.InRange(radar.hyperBar.filler.transform.localScale.x, 0.89f, 0.91f);
    Assert.Equal(0.5f, radar.healthBar.filler.transform.localScale.x, 3);
  }

  [Fact]
  public void EightSystemNamesAreMadeOnceAndNoneTwice() {
    Play("click start\nrun 1\n");
    string[] names = SpaceSceneManager.sm_systemNames;
    // The first start makes eight distinct names, and calling GenerateNames again keeps the same
    // array. 150 more names are all new, for 158 distinct in all.
    Assert.Equal(8, names.Distinct().Count());
    SpaceSceneManager.GenerateNames();
    Assert.Same(names, SpaceSceneManager.sm_systemNames);
    List<string> more = Enumerable.Range(0, 150).Select(i => NameGenerator.GetName()).ToList();
    Assert.Equal(158, more.Concat(names).Distinct().Count());
  }
}
