/*
 * Drives MenuScene through scripted Run commands and checks the gun tab's dump lines. The default
 * gun is owned, a locked gun stays locked until the balance covers its price, and Play carries the
 * chosen gun and picked map into the loaded level. Guns is the dump path prefix of the gun tab.
 */
using UnityEngine;
using Xunit;

public class GunShopTests : GameTest
{
    const string Guns = "ShopScreen/TabContent/Guns/";

    [Fact]
    public void TheShopOpensOnTheFirstGunReadyToPlay()
    {
        string shown = Run("load MenuScene", "call MenuNavigator.GoShop", "show");
        Assert.Contains(Guns + "PriceText: \"15,000\"", shown);
        Assert.Contains(Guns + "ButtonText: \"Play\"", shown);
    }

    [Fact]
    public void ALockedGunIsBoughtOnlyWithEnoughMoney()
    {
        SetMoney(1000);
        string shown = Run("load MenuScene", "call MenuNavigator.GoShop", "call SlideGuns.NextGun", "call GunShop.OnClickedUnlockOrPlay", "show");
        Assert.Contains(Guns + "PriceText: \"25,000\"", shown);
        Assert.Contains(Guns + "ButtonText: \"Unlock\"", shown);
        // 30,000 covers the 25,000 price, so the second click unlocks and leaves the 5,000
        // asserted below.
        SetMoney(30000);
        shown = Run("call GunShop.OnClickedUnlockOrPlay", "wait 0.5", "show");
        Assert.Contains(Guns + "ButtonText: \"Play\"", shown);
        Assert.Contains("Canvas/Money/MoneyLabel: \"5,000\"", shown);
    }

    [Fact]
    public void PlayTakesTheChosenGunIntoThePickedLevel()
    {
        Store.Manager.Weapons[1].Unlock();
        Run("load MenuScene", "call MenuNavigator.GoMapPicker", "call LevelPicker.OnClickNextMap", "wait 1", "call LevelPicker.OnClickPlay", "call SlideGuns.NextGun");
        string shown = Run("call GunShop.OnClickedUnlockOrPlay", "wait 0.1", "show");
        Assert.Contains("Scene LoadingScene", shown);
        Assert.Contains("Canvas/LoadingMap/MapPrevious: image Map2", shown);
        shown = Run("wait 2", "show");
        // 30/100 is this gun's clip of 30 over its starting pack of 100, the same counts
        // GunInforTests uses.
        Assert.Contains("Canvas/GameView/TestBulletNumber: \"30/100\"", shown);
        Assert.Contains("Canvas/GameView/LevelLabel: \"Lv.1\"", shown);
    }
}
