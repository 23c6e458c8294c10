/*
 * Checks cargo pickup, spawn rates, selling on docking, the station shop and undocking. Crates are
 * collected by placing them on the player, Dock moves the player onto the first station and runs
 * two frames, and shop actions click buttons found by name. The player starts with 1000 credits
 * and a hold of 20.
 */
using UnityEngine;
using Xunit;

public class StationTests : GameTest {
  [Fact]
  public void FlyingIntoACrateTakesItOnlyWhenTheHoldHasRoom() {
    StartInEmptySpace();
    Crate crate = Level.crates[0];
    int space = crate.item.holdSpace;
    // Setting 21 - holdSpace leaves one unit too little, so the crate stays listed and visible.
    Data.usedCargoSpace = 21 - space;
    Place(crate, 0, 0);
    Play("run 20\n");
    Assert.Contains(crate, Level.crates);
    Assert.True(crate.GetComponent<MeshRenderer>().enabled);

    Data.usedCargoSpace = 20 - space;
    // With exactly enough room the crate is moved away for a frame and back, so pickup comes on a
    // fresh approach. The hold then reads 20/20, the crate leaves the list and the screen, and 20
    // frames later it is destroyed.
    Place(crate, 0, 30);
    Play("run 1\n");
    Place(crate, 0, 0);
    string screen = Play("run 1\nshow\n");
    Assert.DoesNotContain(crate, Level.crates);
    Assert.Equal(20, Data.usedCargoSpace);
    Assert.Contains("\"cargo: 020/020\"", screen);
    Assert.DoesNotContain("crate at", screen);
    Play("run 20\n");
    Assert.True(crate == null);
  }

  [Fact]
  public void CratesAndPiratesKeepAppearingAtTheSystemsRates() {
    StartInEmptySpace();
    Assert.Equal(Catalog.crateSpawnRatePerLevel[0], Level.crateSpawnRate);
    Assert.Equal(Catalog.pirateSpawnRatePerLevel[0], Level.pirateSpawnRate);
    int crates = Level.crates.Count, pirates = Level.pirates.Count;
    // Crates: none in the first 990 frames, one by frame 1010, three by frame 3000, along with one
    // pirate.
    Play("run 990\n");
    Assert.Equal(crates, Level.crates.Count);
    Play("run 20\n");
    Assert.Equal(crates + 1, Level.crates.Count);
    Play("run 1990\n");
    Assert.Equal(pirates + 1, Level.pirates.Count);
    Assert.Equal(crates + 3, Level.crates.Count);
  }

  [Fact]
  public void DockingSellsAllCargoAndTheDialogCloses() {
    StartInEmptySpace();
    Crate crate = Level.crates[0];
    int value = crate.item.saleValue, credits = Data.credits;
    Place(crate, 0, 0);
    Play("run 1\n");
    string name = Level.stations[0].nameLabel.text;
    Dock();
    // The one crate sells for its saleValue and the hold empties. A second dock with nothing
    // aboard reports no cargo sold.
    Assert.Equal("Got " + value + " c\nby selling cargo.", Find<Dialog>("dialog(Clone)").label.text);
    Assert.Equal(credits + value, Data.credits);
    Assert.Equal(0, Data.usedCargoSpace);
    string screen = Play("click ok\nrun 1\nshow\n");
    Assert.Contains("\"" + name + "\" at 0.0, 10.0", screen);
    Assert.DoesNotContain("by selling cargo", screen);

    Play("click undock\nrun 1\n");
    Dock();
    Assert.Equal("no cargo sold", Find<Dialog>("dialog(Clone)").label.text);
  }

  [Fact]
  public void TheShopShowsBuysAndFitsItems() {
    StartInEmptySpace();
    Dock();
    Play("click ok\n");
    UpgradeButton courier = Find<UpgradeButton>("hull 0"), gunship = Find<UpgradeButton>("hull 1");
    Assert.Equal("courier", courier.nameLabel.text);
    Assert.Equal("owned", courier.cost.text);
    Assert.True(courier.ownedIndicator.Live);
    Assert.Equal("1500 c", gunship.cost.text);
    Assert.False(gunship.ownedIndicator.Live);
    UpgradeButton heavy = Find<UpgradeButton>("gun 0 1");
    Assert.Equal("heavy laser", heavy.nameLabel.text);
    Assert.True(heavy.invalidCover.Live);
    Assert.Null(Find<UpgradeSlot>("gun slot 1"));

    ShipInfo fit = Data.ships[0];
    // The heavy laser is marked invalid, so clicking it changes neither credits nor the gun. The
    // shield and engine 1 then spend all 1000, and going back to the owned engine costs nothing.
    Play("click gun 0 1\n");
    Assert.Equal(new[] { 1000, 0 }, new[] { Data.credits, fit.gunIds[0] });
    Play("click shield 0 0\nclick engine 0 1\n");
    Assert.Equal(new[] { 0, 0, 1 }, new[] { Data.credits, fit.shieldId, fit.engineIds[0] });
    Assert.Equal("owned", Find<UpgradeButton>("shield 0 0").cost.text);
    Play("click engine 0 0\n");
    Assert.Equal(0, fit.engineIds[0]);
    Assert.Equal(0, Data.credits);

    Play("click hull 1\n");
    Assert.Equal("Can't afford this.", Find<Dialog>("dialog(Clone)").label.text);
    Assert.Equal(0, Data.currentShip);
    // The second hull costs 1500: at 0 credits it is refused, and at 1600 it is bought with 100
    // left. It has gun 0 in slot 0 and no shield, and switching back keeps the first ship's fit.
    Data.credits = 1600;
    Play("click ok\nclick hull 1\n");
    Assert.Equal(new[] { 1, 100 }, new[] { Data.currentShip, Data.credits });
    Assert.Equal(new[] { 0, -1 }, Data.ships[1].gunIds);
    Assert.Equal(-1, Data.ships[1].shieldId);
    Assert.True(Find<UpgradeButton>("gun 1 1").isValid);
    Play("click hull 0\n");
    Assert.Same(fit, Data.ships[Data.currentShip]);
    Assert.Equal(0, fit.shieldId);
  }

  [Fact]
  public void UndockingNeedsAnEngineAndPutsTheFittedShipBesideTheStation() {
    StartInEmptySpace();
    Dock();
    // With the engine slot emptied, undocking is refused and no ship is made. With an engine
    // fitted the ship leaves 8 units right of the station.
    Play("click ok\nclick shield 0 0\nclick engine 0 empty\nclick undock\nrun 1\n");
    Assert.Equal("Equip at least one\nengine before undocking.", Find<Dialog>("dialog(Clone)").label.text);
    Assert.NotNull(Find<StationGUI>("station screen(Clone)"));
    Assert.True(Player == null);

    Play("click ok\nclick engine 0 0\nclick undock\nrun 1\n");
    Assert.Null(Find<StationGUI>("station screen(Clone)"));
    Assert.Equal(Level.stations[0].transform.position + new Vector3(8, 0, 0), Player.transform.position);
    Assert.Equal("ion engine(Clone)", Player.engines[0].name);
    Assert.Equal("pulse laser(Clone)", Player.guns[0].name);
    Assert.True(Player.shield != null);
    Assert.Equal(Player.transform.position.y, Camera.main.transform.position.y);
  }
}
