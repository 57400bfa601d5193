/*
 * Tests the rules for purchases, armor, ammo and upgrades, saved level results, and GameController
 * health, clock, shots and level order, mostly by direct calls without loading a scene. SetMoney
 * fixes the balance first so the asserted arithmetic is exact, and Run and Engine.Frame only
 * advance time.
 */
using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
    [Fact]
    public void MedicKitsAndPacksAreBoughtOnlyWithEnoughMoney()
    {
        Store store = Store.Manager;
        SetMoney(10000);
        // Three kits cost 3,000 and pack 1 costs 2,910; the three kits plus the pack leave six
        // kits.
        Assert.True(store.BuyMedicKit(3));
        Assert.True(store.BuyMedicPack(Store.MEDIC_PACKS[1]));
        Assert.Equal((6, 10000 - 3000 - 2910), (store.MedicKit, store.Money));

        SetMoney(999);
        // At 999 even one kit or the cheapest pack is refused, while using a kit needs no money.
        Assert.False(store.BuyMedicKit(1));
        Assert.False(store.BuyMedicPack(Store.MEDIC_PACKS[0]));
        Assert.True(store.UseMedicKit());
        Assert.Equal((5, 999), (store.MedicKit, store.Money));
    }

    [Fact]
    public void ArmorIsBoughtEquippedUnequippedSwitchedAndRepaired()
    {
        Store store = Store.Manager;
        SetMoney(100);
        // Armor1 costs 36 (100 to 64). Buying equipped armor again unequips it and returns false.
        Assert.True(store.BuyOrUseArmor(store.Armor1));
        Assert.Equal((64, store.Armor1), (store.Money, store.EquippedArmor));
        Assert.False(store.BuyOrUseArmor(store.Armor1));
        Assert.Null(store.EquippedArmor);
        // Armor2 also costs 36 (64 to 28); picking the owned Armor1 re-equips it for free and
        // returns false.
        Assert.True(store.BuyOrUseArmor(store.Armor2));
        Assert.False(store.BuyOrUseArmor(store.Armor1));
        Assert.Equal((28, store.Armor1), (store.Money, store.EquippedArmor));

        store.Armor1.Durability = 150;
        // 50 missing points cost 9 to repair, and a repair at full durability is refused.
        Assert.Equal(9, store.Armor1.RepairCost);
        Assert.True(store.RepairArmor(store.Armor1));
        Assert.False(store.RepairArmor(store.Armor1));
        Assert.Equal((19, 200), (store.Money, store.Armor1.Durability));

        // Armor3 costs more than the 19 left, so it stays locked and the balance is untouched.
        Assert.False(store.BuyOrUseArmor(store.Armor3));
        Assert.False(store.Armor3.IsUnlocked);
        Assert.Equal(19, store.Money);
    }

    [Fact]
    public void MoneyAndKitsLastToTheNextRun()
    {
        Store.Manager.BuyMedicKit(2);
        PlayerPrefs.Save();
        // A new run from the saved prefs file keeps the spent balance and the two kits.
        NewRun(PrefsFile);
        Assert.Equal((36363636 - 2000, 2), (Store.Manager.Money, Store.Manager.MedicKit));
    }
}

public class GunInforTests : GameTest
{
    GunInfor Agu { get { return Store.Manager.GetGunByType(GunInfor.GunType.AGUAssaultRifle); } }

    [Fact]
    public void UnlockChargesThePriceOnce()
    {
        SetMoney(20000);
        // The rifle costs 25,000. It is refused at 20,000 and charged at 30,000, and a second
        // Unlock succeeds without a second charge.
        Assert.False(Agu.Unlock());
        SetMoney(30000);
        Assert.True(Agu.Unlock());
        Assert.True(Agu.Unlock());
        Assert.Equal(5000, Store.Manager.Money);
    }

    [Fact]
    public void AmmoIsBoughtWholeOrAsMuchAsMoneyAllows()
    {
        Assert.False(Agu.BuyAmmo(20, Store.PRICE_PER_20BULLETS));
        Assert.False(Store.Manager.Weapons[0].BuyAmmo(20, Store.PRICE_PER_20BULLETS));
        SetMoney(25070);
        Agu.Unlock();
        Assert.True(Agu.BuyAmmo(20, Store.PRICE_PER_20BULLETS));
        Assert.Equal((120, 30), (Agu.AmmoPack, Store.Manager.Money));
        SetMoney(31);
        // 20 bullets cost 40 (70 to 30). With 31 left the purchase shrinks to 15 bullets for 30,
        // leaving 1.
        Assert.True(Agu.BuyAmmo(20, Store.PRICE_PER_20BULLETS));
        Assert.Equal((135, 1), (Agu.AmmoPack, Store.Manager.Money));
    }

    [Fact]
    public void TheLastShotOfAClipReloadsFromThePack()
    {
        // The clip holds 30 and the pack 100; the 30th shot refills the clip from the pack,
        // leaving 70.
        for (int i = 0; i < 29; i++) Agu.Shoot();
        Assert.Equal((1, 100), (Agu.Clip, Agu.AmmoPack));
        Agu.Shoot();
        Assert.Equal((30, 70), (Agu.Clip, Agu.AmmoPack));
    }

    [Fact]
    public void UpgradesStopAtTheLastLevel()
    {
        Assert.False(Agu.UpgradeDamage());
        // The 5,700 over the unlock price buys exactly four damage upgrades, reaching 80 with
        // nothing left.
        SetMoney(25000 + 5700);
        Agu.Unlock();
        for (int i = 0; i < 4; i++) Assert.True(Agu.UpgradeDamage());
        Assert.False(Agu.UpgradeDamage());
        Assert.Equal((80, 0), (Agu.Damage, Store.Manager.Money));
        Assert.False(Store.Manager.Weapons[0].CanUpgradeFireRate());
    }
}

public class LevelTests : GameTest
{
    [Fact]
    public void ACommittedResultLoadsBackAndUnlocks()
    {
        // Map 2's first level is open with no saved result; committing level 3 unlocks it and
        // stores every field passed to Build.
        Assert.True(Level.Load(2, 1).IsUnlocked);
        Assert.False(Level.Load(2, 3).IsUnlocked);
        Level.Build(2, 3, 3, 1, 5, 4, 70, 2, 80f, 3500).Commit();
        Level level = Level.Load(2, 3);
        Assert.Equal((true, 3, 1, 5, 4, 70, 2, 80f, 3500),
            (level.IsUnlocked, level.KilledCounter, level.HeadShotCounter, level.ShotCounter, level.HitCounter, level.TimeComplete, level.Stars, level.Accuracy, level.Award));
    }
}

public class GameControllerTests : GameTest
{
    GameController Game { get { return GameController.Instance; } }

    [Fact]
    public void DamageWithoutArmorEndsTheGameAtZeroHP()
    {
        Game.OnStartGame();
        Game.ApplyDamage(30, Vector3.zero, 10);
        // Without armor, damage comes off HP alone. At 0 HP the game ends and the clock stops
        // running.
        Assert.Equal((70f, 0f), (Game.HP, Game.AP));
        Game.ApplyDamage(80, Vector3.zero, 10);
        Assert.Equal((0f, GameController.GameState.GameOver), (Game.HP, Game.State));
        Run("wait 2");
        Assert.Equal(0, Game.ConsumedTime.Seconds);
    }

    [Fact]
    public void ArmorTakesItsShareAndKeepsItsDurability()
    {
        Store.Manager.BuyOrUseArmor(Store.Manager.Armor2);
        Game.OnStartGame();
        Assert.Equal(300f, Game.AP);
        Game.ApplyDamage(50, Vector3.zero, 10);
        // Armor2 starts AP at 300. Of 50 damage it takes 10 and HP loses 40, and the armor's
        // durability falls with AP.
        Assert.Equal((60f, 290f, 290), (Game.HP, Game.AP, Store.Manager.Armor2.Durability));
    }

    [Fact]
    public void TheClockStopsWhilePausedAndEndsTheGameAtTheTimeLimit()
    {
        Game.OnStartGame();
        Run("wait 2");
        Time.timeScale = 0;
        Run("wait 2");
        // Only the two unpaused seconds count, leaving 178 of 180, and one 178-second frame ends
        // the game.
        Assert.Equal((2, 178), (Game.ConsumedTime.Seconds, Game.LeftTime));
        Time.timeScale = 1;
        Engine.Frame(178);
        Assert.Equal((0, GameController.GameState.GameOver), (Game.LeftTime, Game.State));
    }

    [Fact]
    public void MedicKitsAndAmmoInPlay()
    {
        Game.OnStartGame();
        Game.ApplyDamage(30, Vector3.zero, 10);
        Assert.False(Game.UseMedicKit());
        Store.Manager.BuyMedicKit(1);
        Assert.True(Game.UseMedicKit());
        Assert.Equal((100f, 0), (Game.HP, Store.Manager.MedicKit));

        Assert.False(Game.BuyAmmo());
        GunInfor ammoChanged = null;
        Game.AmmoChangedEvent += gun => ammoChanged = gun;
        Game.CurrentGun = Store.Manager.Weapons[1];
        Game.CurrentGun.Unlock();
        Assert.True(Game.BuyAmmo());
        Assert.Equal((Game.CurrentGun, 120), (ammoChanged, Game.CurrentGun.AmmoPack));
    }

    [Fact]
    public void ShotsCountOnlyInPlay()
    {
        // A shot before OnStartGame is not counted. The two after it give one hit, the event last
        // reports a miss, and the three-round clip drops to 1.
        Game.Shoot(true);
        Game.OnStartGame();
        bool? heard = null;
        Game.OnPlayerShotEvent += hit => heard = hit;
        Game.Shoot(true);
        Game.Shoot(false);
        Assert.Equal((2, 1, false, 1), (Game.ShotCounter, Game.HitCounter, heard, Game.CurrentGun.Clip));
    }

    [Fact]
    public void UnderAttackClearsAFewSecondsAfterTheLastAttack()
    {
        // The first update two seconds after the attack keeps UnderAttack; the next call clears
        // it.
        Game.OnStartUnderAttack();
        Engine.Frame(2);
        Game.OnUpdatedUnderAttack();
        Assert.True(Game.UnderAttack);
        Game.OnUpdatedUnderAttack();
        Assert.False(Game.UnderAttack);
    }

    [Fact]
    public void NextLevelMovesPastAMapsLastLevelAndTheLastMap()
    {
        // Level 9 advances to 10, level 10 rolls to the next map's first level, and the last map's
        // tenth level wraps to map 1.
        Game.PickLevel(1, 9);
        Game.GoNextLevel();
        Assert.Equal((1, 10), (Game.SelectedMapIndex, Game.SelectedLevelIndex));
        Game.GoNextLevel();
        Assert.Equal((2, 1), (Game.SelectedMapIndex, Game.SelectedLevelIndex));
        Game.PickLevel(MapInfor.Length, 10);
        Game.GoNextLevel();
        Assert.Equal((1, 1), (Game.SelectedMapIndex, Game.SelectedLevelIndex));
    }
}
