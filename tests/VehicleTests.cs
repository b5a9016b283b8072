/*
 * Drives the vehicle select, upgrade, level select and shop scenes with clicks and keys. It checks
 * the shown texts, saved money and stars, and the statics that carry choices across scenes. Some
 * tests set saved data before navigating because the screens read it when they load. One test
 * replaces Engine.SceneBuilder so that it can change a scene's field right after the scene is
 * built.
 */
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs of the vehicle select, upgrade, level select and item shop screens.</summary>
public class VehicleTests : Player
{
    [Fact]
    public void VehiclesWrapLockedOnesCostMoneyAndTheKeysAddOrWipe()
    {
        ToVehicleSelect();
        Assert.True(Shown("Canvas/Next"));
        // Previous from the first vehicle wraps around to the last one, bike_3, which is locked
        // and shows its price.
        Do("click Canvas/PreviousVehicle");
        Assert.True(Shown("Vehicles/bike_3"));
        Assert.Equal("10000", Text("Canvas/CostPanel/Cost"));
        // Two Next clicks wrap past the end, then go on to bike_2; the upgrades panel is hidden
        // for a locked vehicle.
        Do("click Canvas/NextVehicle", "click Canvas/NextVehicle");
        Assert.True(Shown("Vehicles/bike_2"));
        Assert.False(Shown("Canvas/UpgradesPanel"));
        Do("click Canvas/Buy");
        Assert.Equal("Not enough money!", Text("Canvas/Message/Label"));

        // The M key adds money, and the wait lets it take effect before Buy; 5000 is left after
        // the purchase.
        Do("key M", "wait 0.05", "click Canvas/Buy");
        Assert.Equal("Item purchased!", Text("Canvas/Message/Label"));
        Assert.Equal("5000", Text("Canvas/Money"));
        Assert.Equal("cash", Find<SoundEffects>().GetComponent<AudioSource>().lastOneShot.name);
        // Buying a vehicle also makes it the selected one.
        Assert.Equal("bike_2", VehicleSelection.SELECTED_VEHICLE_ID);
        Do("click Canvas/Next", "wait 0.3");
        Assert.Equal("level_select", Scene);

        // The D key wipes the balance to zero.
        Do("click Canvas/Back", "wait 0.1", "key D", "wait 0.05");
        Assert.Equal(0, PrefsHelper.GetMoney());
        Do("key Escape", "wait 0.3");
        Assert.Equal("main", Scene);
    }

    [Fact]
    public void UpgradesCostMoreEachLevelStopAtFiveAndReachTheBike()
    {
        // 14000 is exactly what the four SPEED upgrades from level 2 to 5 cost, the first being
        // $2000, so the balance ends at 0.
        PrefsHelper.SetMoney(14000);
        ToVehicleSelect();
        Assert.Equal("$2000", Text("Canvas/UpgradesPanel/SPEED/Upgrade/Text"));
        for (int level = 2; level <= 5; level++) Do("click Canvas/UpgradesPanel/SPEED/Upgrade");
        Assert.Equal(0, PrefsHelper.GetMoney());
        // At the top level the bar is full and the upgrade button is hidden.
        Assert.Equal(1, Host.Resolve("Canvas/UpgradesPanel/SPEED/Level").GetComponent<Scrollbar>().size);
        Assert.False(Shown("Canvas/UpgradesPanel/SPEED/Upgrade"));
        Do("click Canvas/UpgradesPanel/JUMP/Upgrade");
        Assert.Equal("No money for upgrade!", Text("Canvas/Message/Label"));

        // The upgrade levels are read when the bike is built in the game scene.
        Do("click Canvas/Next", "wait 0.3", "click Canvas/Plates/Plate1", "click Canvas/Play", "wait 0.3");
        Assert.Equal(10 + 10, Bike.speed);
        Assert.Equal(1000 + 1000, Bike.jumpForce);
        Assert.Equal(6 + 2, Bike.inAirRotationSpeed);
    }

    [Fact]
    public void LevelPlatesPageLockAndPickTheLevel()
    {
        // Saved before level select loads, so the plates show them: 75 s as 01:15, and 2 stars as
        // gold, gold, gray.
        LevelPrefsHelper.SetLevelTime(0, 75);
        LevelPrefsHelper.SetLevelStars(0, 2);
        ToLevelSelect();
        Assert.Equal("01:15", Text("Canvas/Plates/Plate1/Time"));
        // The show command lists what is shown, with each star's color.
        Assert.Contains("Canvas/Plates/Plate1/Star2 (gold)", Do("show"));
        Assert.Contains("Canvas/Plates/Plate1/Star3 (gray)", Do("show"));
        // Level 2 is locked because level 1 was never finished.
        Assert.True(Shown("Canvas/Plates/Plate2/disabled"));
        Do("click Canvas/Plates/Plate2");
        Assert.Equal("Level locked!", Text("Canvas/Message/Label"));
        Do("click Canvas/Play");
        Assert.Equal("Select level!", Text("Canvas/Message/Label"));

        // Plates come six to a page; the page starting at 31 is the last, so the sixth Next stays
        // there and one Previous goes back to 25.
        for (int page = 0; page < 6; page++) Do("click Canvas/Next");
        Assert.Equal("31", Text("Canvas/Plates/Plate1/Level"));
        Do("click Canvas/Previous");
        Assert.Equal("25", Text("Canvas/Plates/Plate1/Level"));
        // Five Previous clicks return to the first page, where Plate1 is level 1.
        for (int page = 0; page < 5; page++) Do("click Canvas/Previous");
        Do("click Canvas/Plates/Plate1");
        Assert.True(Shown("Canvas/Plates/Plate1/Highlight"));
        Do("click Canvas/Play", "wait 0.3");
        Assert.Equal("game", Scene);
        Assert.Equal("level0", LevelController.CURRENT_LEVEL_NAME);

        Do("click Canvas/Pause", "click Canvas/PausedDialog/Menu", "wait 0.1", "click Canvas/Play", "wait 0.3", "click Canvas/Next", "wait 0.3", "click Canvas/Back", "wait 0.1");
        Assert.Equal("vehicle_select", Scene);
        // Leaving level select clears the selected level back to -1.
        Assert.Equal(-1, LevelSelector.SELECTED_LEVEL_INDEX);

        // The builder sets the level count to 32 right after building level select, so the last
        // page holds only levels 31 and 32.
        Engine.SceneBuilder = name => { Scenes.Build(name); if (name == "level_select") Find<LevelSelector>().totalLevelsCount = 32; };
        Do("click Canvas/Next", "wait 0.3");
        for (int page = 0; page < 6; page++) Do("click Canvas/Next");
        Assert.Equal("31", Text("Canvas/Plates/Plate1/Level"));
    }

    [Fact]
    public void ItemShopsBrowseBuyUpgradeWeaponsAndChooseNightOrDay()
    {
        ToMain();
        Do("load vehicle_shop", "wait 0.05");
        // The first item shows a cost of $0.
        Assert.Equal("$0", Text("Canvas/Cost"));
        Assert.False(Shown("Canvas/PurchaseDialog"));
        Do("click Canvas/PreviousItem");
        Assert.True(Shown("Items/tank"));
        Do("click Canvas/Buy");
        Assert.Equal("No money for new car!", Text("Canvas/PurchaseDialog/Message"));
        Do("key Escape", "wait 0.05");
        Assert.False(Shown("Canvas/PurchaseDialog"));

        // 6000 buys the car, then 5000, 6000, 7000 and 8000 pay for weapon levels 2 to 5, leaving
        // exactly 0.
        PrefsHelper.SetMoney(6000 + 5000 + 6000 + 7000 + 8000);
        Do("click Canvas/Buy");
        Assert.Equal("Car purchased!", Text("Canvas/PurchaseDialog/Message"));
        Assert.False(Shown("Canvas/Lockpad"));
        Assert.Equal("5000", Text("Canvas/UpgradeCost"));
        for (int level = 2; level <= 5; level++) Do("click Canvas/UpgradeWeapon");
        Assert.Equal("MAX", Text("Canvas/UpgradeCost"));
        Assert.Equal(5, Host.Resolve("Canvas/WeaponLevel").GetComponent<Slider>().value);
        Assert.Equal(0, PrefsHelper.GetMoney());
        Do("click Canvas/UpgradeWeapon");
        // At MAX, clicking upgrade again costs nothing.
        Assert.Equal(0, PrefsHelper.GetMoney());
        Do("click Canvas/NextItem");
        Assert.True(Shown("Items/jeep"));

        // Next opens the night/day choice; Night sets the static and moves on to the bike shop.
        Do("click Canvas/PurchaseDialog/OK", "click Canvas/Next", "click Canvas/NightDayDialog/Night", "wait 0.6");
        Assert.True(AmbientController.IS_NIGHT);
        Assert.Equal("bike_shop", Scene);
        Do("click Canvas/NextItem", "click Canvas/Buy");
        Assert.Equal("No money for this bike!", Text("Canvas/PurchaseDialog/Message"));
        Assert.Equal(1, BikeSelectController.SELECTED_VEHICLE_INDEX);
        // Back from the bike shop returns to the vehicle shop.
        Do("click Canvas/PurchaseDialog/OK", "click Canvas/Back", "wait 0.05");
        Assert.Equal("vehicle_shop", Scene);
    }
}
