/*
 * Exercises back-key navigation, the map and level picker, and the shop tabs by running commands
 * against MenuScene and searching the returned dump of visible objects. Assertions match exact
 * paths and printed values, so a renamed object or a changed number format fails them. Some tests
 * seed saved results or money before loading, so the screens read them when they open.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    const string Picker = "LevelPickerScreen/LevelPicker/";
    const string Tabs = "ShopScreen/TabContent/";

    [Fact]
    public void TheBackKeyReturnsToTheScreenBeforeAndQuitsFromHome()
    {
        Run("load MenuScene");
        Assert.Contains("MenuNavigator/HomeScreen: image", Run("call MenuNavigator.GoShop", "key Escape", "show"));
        // Reaching the shop through the map picker changes where Escape goes: back to the picker,
        // and the shop must be gone from the dump.
        string shown = Run("call MenuNavigator.GoMapPicker", "call LevelPicker.OnClickPlay", "key Escape", "show");
        Assert.Contains("MenuNavigator/LevelPickerScreen: image", shown);
        Assert.DoesNotContain("ShopScreen", shown);
        Assert.Contains("MenuNavigator/HomeScreen: image", Run("key Escape", "show"));
        Run("key Escape");
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void MapsWrapAroundAndReplaceTheGrid()
    {
        // Going back from the first map wraps to the last one, Mountain. Its ten level buttons
        // replace the grid rather than add to it, and Next wraps forward to City.
        string shown = Run("load MenuScene", "call MenuNavigator.GoMapPicker", "call LevelPicker.OnClickLastMap", "wait 1", "show");
        Assert.Contains(Picker + "MapName: \"Mountain\"", shown);
        Assert.Contains(Picker + "MapPrevious: image Map3", shown);
        Assert.Equal(10, Count(shown, "LevelItem(Clone)/Number"));
        Assert.Contains(Picker + "MapName: \"City\"", Run("call LevelPicker.OnClickNextMap", "show"));
    }

    [Fact]
    public void TheGridSelectsTheLastUnlockedLevelWithItsSavedResult()
    {
        // Arguments are map, level, kills, headshots, shots, hits, seconds, stars, accuracy and
        // score, in the order LevelTests checks. Committing level 2 leaves levels 1 and 2 open and
        // eight locked.
        Level.Build(1, 2, 3, 2, 4, 3, 50, 2, 75f, 4200).Commit();
        string shown = Run("load MenuScene", "call MenuNavigator.GoMapPicker", "wait 1", "show");
        Assert.Equal((8, 1, 1, 0), (Count(shown, "(Clone)/Lock"), Count(shown, "(Clone)/Star1"), Count(shown, "(Clone)/Star2"), Count(shown, "(Clone)/Star3")));
        foreach (string label in new[] { "LevelNameLabel: \"Level 2\"", "KilledLabel: \"3\"", "HeadshotLabel: \"2\"", "BestAccuracyLabel: \"75 %\"",
            "BestTimeCompleteLabel: \"50s\"", "ScoreLabel: \"4200\"", "Star2: image LightStar", "Star3: image DarkStar" })
        {
            Assert.Contains(Picker + label, shown);
        }
        // Clicking the locked fifth level keeps level 2 selected; clicking level 1 switches to it.
        Assert.Contains("\"Level 2\"", Run("call LevelItem#5.OnClicked", "show"));
        Assert.Contains("\"Level 1\"", Run("call LevelItem#1.OnClicked", "show"));
    }

    [Fact]
    public void PlayPicksTheLevelAndOpensTheShop()
    {
        string shown = Run("load MenuScene", "call MenuNavigator.GoMapPicker", "call LevelPicker.OnClickNextMap", "wait 1", "call LevelPicker.OnClickPlay", "show");
        Assert.Contains("MenuNavigator/ShopScreen: image", shown);
        Assert.Equal((2, 1), (GameController.Instance.SelectedMapIndex, GameController.Instance.SelectedLevelIndex));
    }

    [Fact]
    public void ShopTabsShowOneAtATime()
    {
        string shown = Run("load MenuScene", "call MenuNavigator.GoShop", "call TabContent.Select 1", "show");
        Assert.Contains(Tabs + "Armor/Armor1PriceText: \"036\"", shown);
        Assert.DoesNotContain(Tabs + "Guns", shown);
    }

    [Fact]
    public void MedicPacksAndKitsUpdateTheLabels()
    {
        SetMoney(10000);
        string shown = Run("load MenuScene", "call MenuNavigator.GoShop", "call TabContent.Select 2", "show");
        Assert.Contains(Tabs + "Equipment/Item2/PriceText: \"2,910\"", shown);
        Assert.Contains(Tabs + "Equipment/Item6/QuantityText: \"+ 50 Packs\"", shown);
        shown = Run("call EquipmentShop.OnClickedItem2", "call MedicKitSeller.BuyMedicKit", "wait 0.5", "show");
        Assert.Contains("Canvas/MedicKit/Label: \"4\"", shown);
        // 6,090 is 10,000 minus the 2,910 pack minus 1,000 for one kit.
        Assert.Contains("Canvas/Money/MoneyLabel: \"6,090\"", shown);
    }

    [Fact]
    public void ArmorPanelsFollowUnlockUseUnequipAndRepair()
    {
        string armor = Tabs + "Armor/Armor1";
        string shown = Run("load MenuScene", "call MenuNavigator.GoShop", "call TabContent.Select 1", "show");
        Assert.Contains(armor + "ButtonText: \"Unlock\"", shown);
        Assert.Contains(armor + "LockImage", shown);
        Assert.Contains(Tabs + "Armor/Armor3ReduceText: \"Reduce 40 %\"", shown);
        // The first click unlocks and equips Armor1. At half durability a click unequips it and
        // shows Use, and repair costs 18 for the 100 missing points.
        shown = Run("call ArmorShop.OnClickedBuyOrUseArmor1", "show");
        Assert.Contains(armor + "ButtonText: \"Equipped\"", shown);
        Assert.DoesNotContain(armor + "LockImage", shown);
        Store.Manager.Armor1.Durability = 100;
        shown = Run("call ArmorShop.OnClickedBuyOrUseArmor1", "show");
        Assert.Contains(armor + "ButtonText: \"Use\"", shown);
        Assert.Contains(armor + "DurabilityText: \"Durability 100/200\"", shown);
        Assert.Contains(armor + "RepairCostButton: \"018\"", shown);
        shown = Run("call ArmorShop.OnClickedRepairArmor1", "show");
        Assert.DoesNotContain(armor + "RepairButton", shown);
        Assert.Contains(armor + "DurabilityText: \"Durability 200/200\"", shown);
    }

    [Fact]
    public void TheGunCarouselWrapsBothWays()
    {
        string shown = Run("load MenuScene", "call MenuNavigator.GoShop", "call SlideGuns.LastGun", "wait 1", "show");
        Assert.Contains(Tabs + "Guns/PriceText: \"20,000\"", shown);
        Assert.Contains(Tabs + "Guns/ButtonText: \"Unlock\"", shown);
        // Wrapping back from the first gun slides the carousel to x = -5000; Next returns it to 0.
        Assert.Equal(-5000f, Find<SlideGuns>().transform.localPosition.x, 1);
        Assert.Contains(Tabs + "Guns/PriceText: \"15,000\"", Run("call SlideGuns.NextGun", "wait 1", "show"));
        Assert.Equal(0f, Find<SlideGuns>().transform.localPosition.x, 1);
    }

    [Fact]
    public void TheCameraFitsTheCanvasHeight()
    {
        Run("load MenuScene");
        Assert.Equal(74.2f, Find<Camera>().fieldOfView, 1);
    }
}
