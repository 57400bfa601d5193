/*
 * Plays PlayScene through scripted commands and direct calls, checking the HUD, popups, damage and
 * healing, pause timing, enemy behavior and end-of-level awards. Kill hits an enemy hard enough to
 * count as a kill on a chosen body part, so a level can finish without aiming. The award check
 * expects a starting balance of 36,363,636.
 */
using System.Collections.Generic;
using SWS;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    const string Hud = "Canvas/GameView/";
    const string Completed = "Canvas/CompletedLevelPopup/";

    static void Kill(int enemy, HumanParts part)
    {
        Find<EnemyView>(enemy).OnApplyDamage(100, Vector3.zero, 30, part);
    }

    [Fact]
    public void AGameStartsWithFullBarsTheLevelAndTheClock()
    {
        string shown = Run("load PlayScene", "show");
        // The default gun shows 3/∞, a clip of three with no pack limit; armor reads 0 with none
        // equipped.
        foreach (string label in new[] { "TestBulletNumber: \"3/∞\"", "HpSlider: 100 in 0..100", "ArmorSlider: 0 in 0..100",
            "LevelLabel: \"Lv.1\"", "TotalEnemyLabel: \"3\"", "ConsumedSecondsLabel: \"00:00\"" })
        {
            Assert.Contains(Hud + label, shown);
        }
        Assert.Contains("Canvas/TutorialPopup: image", shown);
        shown = Run("call TutorialView.OnClickedClose", "wait 65", "show");
        Assert.Contains(Hud + "ConsumedSecondsLabel: \"01:05\"", shown);
        Assert.DoesNotContain("TutorialPopup", shown);
    }

    [Fact]
    public void AHitGoesThroughTheArmorAndFlashesBlood()
    {
        Store.Manager.BuyOrUseArmor(Store.Manager.Armor1);
        // With Armor1 on, one test hit sets the blood overlay to alpha 0.28 and splits into 27
        // health and 3 armor. By 0.6 s the overlay is back at 0.
        Assert.Contains("Canvas/PlayerBloodView: image alpha 0.28", Run("load PlayScene", "call GameView.TestApplyDamage", "show"));
        string shown = Run("wait 0.6", "show");
        Assert.Contains(Hud + "HpSlider: 73 in 0..100", shown);
        Assert.Contains(Hud + "ArmorSlider: 197 in 0..200", shown);
        Assert.Contains("Canvas/PlayerBloodView: image alpha 0\n", shown);
    }

    [Fact]
    public void GameOverStopsInputAndOffersHomeAndReplay()
    {
        string damage = "call GameView.TestApplyDamage";
        // Four test hits of 30 HP each empty the bar, so the game-over popup shows and both input
        // controllers are off.
        string shown = Run("load PlayScene", damage, damage, damage, damage, "wait 1", "show");
        Assert.Contains("Canvas/GameOverPopup/LevelLabel: \"1\"", shown);
        Assert.False(Find<MobileInputController>().enabled || Find<FPSInputController>().enabled);
        shown = Run("call GameOverPopup.OnClickedReplay", "wait 0.1", "show");
        Assert.Contains(Hud + "HpSlider: 100 in 0..100", shown);
        Assert.DoesNotContain("GameOverPopup", shown);
        Run(damage, damage, damage, damage, "call GameOverPopup.OnClickedHome", "wait 0.1");
        Assert.Equal(Scenes.MenuScene, Engine.SceneName);
    }

    [Fact]
    public void MedicKitsAndAmmoAreBoughtInPlay()
    {
        GunInfor agu = Store.Manager.Weapons[1];
        agu.Unlock();
        GameController.Instance.CurrentGun = agu;
        Store.Manager.BuyMedicKit(1);
        // A kit refills HP after one hit, and BuyAmmo adds 20 bullets to the pack of 100. With the
        // only kit spent, a second hit leaves 70.
        string shown = Run("load PlayScene", "call GameView.TestApplyDamage", "call GameView.UseMedicKit", "call GameView.BuyAmmo", "wait 0.5", "show");
        Assert.Contains(Hud + "HpSlider: 100 in 0..100", shown);
        Assert.Contains(Hud + "TestBulletNumber: \"30/120\"", shown);
        shown = Run("call GameView.TestApplyDamage", "call GameView.UseMedicKit", "wait 0.5", "show");
        Assert.Contains(Hud + "HpSlider: 70 in 0..100", shown);
    }

    [Fact]
    public void PauseFreezesTheClockUntilThePopupHasShrunk()
    {
        string shown = Run("load PlayScene", "wait 2", "call GameView.OnClickPause", "wait 5", "show");
        Assert.Contains(Hud + "ConsumedSecondsLabel: \"00:02\"", shown);
        Assert.Contains("Canvas/GamePausedPopup: image", shown);
        // Resume does not restart time at once: time scale is still 0 after 0.4 s, and the clock
        // has gained one second by 1.5 s.
        Run("call GamePausedPopup.OnClickedResume", "wait 0.4");
        Assert.Equal(0, Time.timeScale);
        shown = Run("wait 1.1", "show");
        Assert.Contains(Hud + "ConsumedSecondsLabel: \"00:03\"", shown);
        Assert.DoesNotContain("GamePausedPopup", shown);

        Assert.Contains("\"00:00\"", Run("call GameView.OnClickPause", "call GamePausedPopup.OnClickedReplay", "wait 0.1", "show"));
        Assert.Equal(1, Time.timeScale);
        Run("call GameView.OnClickPause", "call GamePausedPopup.OnClickedHome", "wait 0.1");
        Assert.Equal((Scenes.MenuScene, 1f), (Engine.SceneName, Time.timeScale));
    }

    [Fact]
    public void AnEnemyThatSeesThePlayerClimbsToCombatFiresAndReloads()
    {
        Run("load PlayScene");
        EnemyView enemy = Find<EnemyView>(2);
        enemy.CanRun = false;
        // No running, standing combat, normal fire and a fixed 0.2 s gap between shots leave the
        // enemy one clip path to follow.
        enemy.AiCombat_StandOrSquat = enemy.AiFire_NormalOrBelt = 0;
        enemy.MinWaitTimeShot = enemy.MaxWaitTimeShot = 0.2f;
        var clips = new List<string>();
        var dangers = new List<float>();
        // Steps 600 frames and records each clip the first time it plays, together with _Dangerous
        // at that moment.
        for (int frame = 0; frame < 20 * 30; frame++)
        {
            Engine.Frame(Host.FrameTime);
            if (!clips.Contains(enemy.CurrentClip.Id))
            {
                clips.Add(enemy.CurrentClip.Id);
                dangers.Add(enemy._Dangerous);
            }
        }
        int combat = clips.IndexOf("Combat_Mode_Standing"), fire = clips.IndexOf("Fire_standing");
        Assert.True(combat >= 0 && combat < fire && fire < clips.IndexOf("Reload_standing"), string.Join(", ", clips));
        Assert.InRange(dangers[combat], 7, 8);
        Assert.InRange(dangers[fire], 10, 11);
        Assert.All(Object.FindObjectsOfType<AS_Bullet>(), bullet => Assert.InRange(bullet.Damage, 5, 19));
        Assert.NotEmpty(Object.FindObjectsOfType<AS_Bullet>());
        Assert.True(GameController.Instance.UnderAttack);
    }

    [Fact]
    public void HitsScaleByBodyPartUntilTheEnemyDies()
    {
        Run("load PlayScene");
        EnemyView enemy = Find<EnemyView>(1);
        // Each tuple is part, HP after a 20-point hit, and clip. The forearm costs 6 and the thigh
        // 10, the spine hit takes HP to -6 and kills, and a later head hit leaves it at -6.
        var hits = new[] { (HumanParts.Head, 30, "Hit_from_front"), (HumanParts.Forearm, 24, "Hit_from_front"), (HumanParts.Thigh, 14, "Hit_from_front"), (HumanParts.Spine, -6, "Die_on_back"), (HumanParts.Head, -6, "Die_on_back") };
        foreach (var (part, hp, clip) in hits)
        {
            enemy.OnApplyDamage(20, Vector3.zero, 30, part);
            Assert.Equal((hp, clip), (enemy.HP, enemy.CurrentClip.Id));
        }
        // A dead enemy stays at _Dangerous 30. The headshot on enemy 2 makes two kills, one of
        // them a headshot.
        Assert.Equal(30f, enemy._Dangerous);
        Kill(2, HumanParts.Head);
        string shown = Run("show");
        Assert.Contains("Canvas/HeadShotView/KillCounter: \"2\"", shown);
        Assert.Contains("Canvas/HeadShotView/HeadShotCounter: \"1\"", shown);
        Assert.False(enemy.GetComponent<Collider>().enabled);
        Run("wait 7");
        Assert.Single(Object.FindObjectsOfType<EnemyView>());
    }

    [Fact]
    public void TheIndicatorShowsOnlyNearTheCrosshair()
    {
        // Only enemy 2 starts near the crosshair; moving it to (-10, 0, 30) hides its marker.
        string shown = Run("load PlayScene", "show");
        Assert.Equal(1, Count(shown, "/Indicator/Marker"));
        Assert.Contains("Enemy2/Indicator/Marker: image", shown);
        Find<EnemyView>(2).transform.position = new Vector3(-10, 0, 30);
        Assert.Equal(0, Count(Run("wait 0.1", "show"), "/Indicator/Marker"));
    }

    [Fact]
    public void TheLastKillCompletesTheLevelWithItsAwards()
    {
        // Two shots with one hit give 50% accuracy; the ten-second wait leaves 170 of 180 seconds.
        Run("load PlayScene", "wait 10", "call GameController.Shoot true", "call GameController.Shoot false");
        Kill(1, HumanParts.Head);
        Kill(2, HumanParts.Head);
        Kill(3, HumanParts.Spine);
        string shown = Run("wait 1", "show");
        // 5,900 is 3,000 for three stars, 100 per kill, 200 per headshot, 10 per second left and
        // 500 for accuracy. It is added to the balance and saved as the award, and level 2
        // unlocks.
        foreach (string label in new[] { "LevelLabel: \"1\"", "KilledCounter: \"3\"", "HeadshotCounter: \"2\"", "Accuracy: \"50%\"", "LeftTime: \"170s\"",
            "LevelStarsAward: \"3,000\"", "KilledAward: \"300\"", "HeadShotAward: \"400\"", "LeftTimeAward: \"1,700\"", "AccuracyAward: \"500\"", "TotalAward: \"5,900\"", "Star3: image" })
        {
            Assert.Contains(Completed + label, shown);
        }
        Assert.False(Find<MobileInputController>().enabled || Find<FPSInputController>().enabled);
        Assert.Equal(36363636 + 5900, Store.Manager.Money);
        Assert.Equal((5900, 3, 10), (Level.Load(1, 1).Award, Level.Load(1, 1).Stars, Level.Load(1, 1).TimeComplete));
        Assert.True(Level.Load(1, 2).IsUnlocked);
        Assert.Contains(Hud + "LevelLabel: \"Lv.2\"", Run("call CompletedLevelPopup.OnClickedNextLevel", "wait 0.1", "show"));
    }

    [Fact]
    public void ASlowerWorseRunEarnsFewerStarsAndKeepsTheSavedResult()
    {
        // A stored award of 100,000 must survive this 70-second, headshot-free run, which earns
        // two stars.
        Level.Build(1, 1, 3, 3, 3, 3, 20, 3, 100f, 100000).Commit();
        Run("load PlayScene", "wait 70");
        for (int enemy = 1; enemy <= 3; enemy++) Kill(enemy, HumanParts.Spine);
        Assert.Equal((2, GameController.GameState.Completed), (GameController.Instance.Stars, GameController.Instance.State));
        Assert.Equal(100000, Level.Load(1, 1).Award);
    }

    [Fact]
    public void TheRagdollMovesAsOne()
    {
        Run("load PlayScene");
        Assert.All(Find<RagdollForce>().GetComponentsInChildren<Rigidbody>(), body => Assert.Equal(new Vector3(0, 2, 5), body.velocity));
    }

    [Fact]
    public void ArrowKeysMoveThePlayer()
    {
        Run("load PlayScene", "key UpArrow 2", "key LeftArrow");
        Vector3 position = GameObject.FindGameObjectWithTag("Player").transform.position;
        Assert.Equal(-0.1f, position.x, 2);
        Assert.Equal(6f, position.z, 2);
    }
}
