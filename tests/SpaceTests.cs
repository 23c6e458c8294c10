/*
 * Checks flight: the start button, engines, turning and hyperdrive, shots against shields and
 * hulls, pirate behaviour, and what follows a death. Each test drives the game through Play with
 * keys, run and click commands, then compares game state with fixed numbers. All but the first
 * test begin with StartInEmptySpace, so only what a test places sits near the player at (2000,
 * 2000).
 */
using UnityEngine;
using Xunit;

public class SpaceTests : GameTest {
  [Fact]
  public void StartButtonBuildsSystemZeroAndTheCameraFollowsTheShip() {
    Assert.Contains("start at 0.0, -2.0", Play("show\n"));
    string screen = Play("click start\nrun 2\nshow\n");
    Assert.Equal(Catalog.stationsPerLevel[0], Level.stations.Count);
    Assert.Equal(Catalog.startingPiratesPerLevel[0], Level.pirates.Count);
    Assert.Equal(Catalog.startingCargoPerLevel[0], Level.crates.Count);
    Assert.True(Level.warp != null);
    Assert.Equal(new Vector3(8, 0, 0), Player.transform.position);
    Assert.Equal(new Vector3(8, 0, -10), Camera.main.transform.position);
    Assert.Contains("player at 8.0, 0.0", screen);
    Assert.DoesNotContain("start at", screen);
  }

  [Fact]
  public void EnginesTurningHyperdriveAndEscape() {
    StartInEmptySpace();
    Play("keys W\nrun 100\n");
    // A hundred frames of thrust from angle 0 end at exactly speedLimit, with the motion along +y.
    Assert.Equal(Player.speedLimit, Player.rigidbody.velocity.magnitude, 3);
    Assert.True(Player.rigidbody.velocity.y > 19);
    Play("keys A\nrun 9\n");
    // Turning goes 5 degrees a frame: nine frames of A give 45, then eighteen of D give 45 - 90 =
    // -45, which eulerAngles wraps with Mathf.Repeat to 315.
    Assert.Equal(45, Player.transform.eulerAngles.z, 3);
    Play("keys D\nrun 18\n");
    Assert.Equal(315, Player.transform.eulerAngles.z, 3);
    Play("keys W F\nrun 40\n");
    Vector3 before = Player.transform.position;
    Play("run 1\n");
    Assert.True(Player.IsHyperOn());
    Assert.Equal(Player.hyperSpeed, (Player.transform.position - before).magnitude / Time.deltaTime, 1);
    Assert.Equal(0.59f, Data.hyperPerc, 3);
    Vector3 cam = Camera.main.transform.position;
    Assert.Equal(cam.x / 4, Find<StarCamera>("starfield").transform.position.x, 3);
    // Escape quits at once: the show after it prints nothing and Loop.quit is set.
    Assert.Equal("", Play("keys Escape\nrun 1\nshow\n"));
    Assert.True(Loop.quit);
  }

  [Fact]
  public void AnEmptyHyperdriveDropsOutAndStaysLockedUntilFull() {
    StartInEmptySpace();
    // Held F runs the drive dry and drops back to normal speed. After 140 frames released, one
    // frame of F is still refused, and ten more frames engage it.
    Play("keys F\nrun 100\n");
    Assert.False(Player.IsHyperOn());
    Assert.Equal(Player.speedLimit, Player.rigidbody.velocity.magnitude, 3);
    Play("run 50\n");
    Assert.False(Player.IsHyperOn());
    Play("keys\nrun 140\nkeys F\nrun 1\n");
    Assert.False(Player.IsHyperOn());
    Play("run 10\n");
    Assert.True(Player.IsHyperOn());
  }

  static Ship ShieldedPirateAhead(float distance) {
    Ship pirate = Level.pirates[0];
    Place(pirate, 0, distance);
    GameObject shield = (GameObject)Object.Instantiate(Catalog.shields[0]);
    pirate.SetShield(shield.GetComponent<Shields>());
    return pirate;
  }

  [Fact]
  public void ShotsHitTheShieldFirstThenTheHull() {
    StartInEmptySpace();
    Ship pirate = ShieldedPirateAhead(15);
    // One frame of fire, then 20 frames for the shot to cross 15 units: the shield loses charge,
    // the hull is untouched, and five frames later the shield has regrown.
    Play("keys Space\nrun 1\nkeys\nrun 20\n");
    Assert.True(pirate.shield.currentShields < pirate.shield.maxShields);
    Assert.Equal(pirate.maxHealth, pirate.currentHealth);
    float before = pirate.shield.currentShields;
    Play("run 5\n");
    Assert.True(pirate.shield.currentShields > before);

    pirate.shield.currentShields = 3;
    pirate.shield.regenRate = 0;
    Play("keys Space\nrun 1\nkeys\nrun 20\n");
    // With 3 shield left and no regeneration the same shot costs the hull 2, so the shield soaks
    // what it has and the rest passes through.
    Assert.Equal(pirate.maxHealth - 2, pirate.currentHealth);

    Play("keys A\nrun 9\n");
    Vector3 shotVelocity = Player.guns[0].bulletEmitter.worldVelocity;
    Assert.Equal(-7.071f, shotVelocity.x, 3);
    Assert.Equal(7.071f, shotVelocity.y, 3);
  }

  [Fact]
  public void ShotsFromTheSameSideDoNoDamage() {
    StartInEmptySpace();
    Ship shooter = Level.pirates[0], target = Level.pirates[1];
    Place(shooter, 0, -9);
    Place(target, 0, -4);
    shooter.transform.eulerAngles = Vector3.zero;
    Play("run 30\n");
    // The shooter faces up with its ally 5 units ahead and the player 9 ahead; it fires, yet the
    // ally keeps full health.
    Assert.True(shooter.IsFiring());
    Assert.Equal(target.maxHealth, target.currentHealth);
  }

  [Fact]
  public void APirateInRangeTurnsThrustsAndFires() {
    StartInEmptySpace();
    Ship pirate = Level.pirates[0];
    Place(pirate, 50, 0);
    Play("run 1\n");
    // At 50 units the pirate turns 5 degrees in one frame with engines off, and 20 frames later it
    // faces the player at 90 with engines on. At 5 units it fires and stops thrusting, and at 150
    // it does nothing.
    Assert.Equal(5, pirate.transform.eulerAngles.z, 3);
    Assert.False(pirate.AreEnginesOn());
    Play("run 20\n");
    Assert.Equal(90, pirate.transform.eulerAngles.z, 1);
    Assert.True(pirate.AreEnginesOn());
    Assert.False(pirate.IsFiring());
    Place(pirate, 5, 0);
    Play("run 1\n");
    Assert.True(pirate.IsFiring());
    Assert.False(pirate.AreEnginesOn());
    Place(pirate, 50, 0);
    Play("run 1\n");
    Assert.False(pirate.IsFiring());
    Place(pirate, 150, 0);
    pirate.transform.eulerAngles = Vector3.zero;
    Play("run 1\n");
    Assert.Equal(0, pirate.transform.eulerAngles.z, 3);
  }

  [Fact]
  public void ADestroyedPirateExplodesLeavesTheRadarAndDropsThreeCrates() {
    StartInEmptySpace();
    Ship pirate = Level.pirates[0];
    Place(pirate, 0, 15);
    Play("run 1\n");
    pirate.currentHealth = 1;
    int crates = Level.crates.Count;
    Play("keys Space\nrun 1\nkeys\nrun 20\n");
    // The overloaded == makes the destroyed pirate equal null though the test still holds the
    // reference.
    Assert.True(pirate == null);
    Assert.DoesNotContain(pirate, Level.pirates);
    Assert.Equal(crates + 3, Level.crates.Count);
    Assert.Equal(Level.pirates.Count, Find<Radar>("radar").enemyMarkers.Count);
    Assert.NotNull(Find<Explosion>("explosion(Clone)"));
  }

  [Fact]
  public void ADeadPlayerComesBackBesideTheNearestStationWithAnEmptyHold() {
    StartInEmptySpace();
    Ship old = Player;
    Player.transform.position = Level.stations[1].transform.position + new Vector3(40, 0, 0);
    old.currentHealth = 1;
    Data.usedCargoSpace = 5;
    Place(Level.pirates[0], 0, -5);
    Play("run 10\n");
    Assert.True(old == null);
    Assert.NotNull(Find<Explosion>("explosion(Clone)"));
    Play("run 100\n");
    Assert.True(Player == null);
    Play("run 30\n");
    // The old ship is gone after 10 frames and no ship exists 100 frames later. After 30 more the
    // new one sits 8 units right of station 1, the one it died beside, with the camera on it and
    // an empty hold.
    Assert.Equal(Level.stations[1].transform.position + new Vector3(8, 0, 0), Player.transform.position);
    Assert.Equal(Player.transform.position.x, Camera.main.transform.position.x);
    Assert.Contains("\"cargo: 000/020\"", Play("show\n"));
  }
}
