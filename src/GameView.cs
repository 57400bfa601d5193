/*
 * In-game HUD that subscribes to the game controller's ammo, gun, HP, armor, state and
 * elapsed-time events and mirrors them into labels, sliders and popups. Handlers are attached
 * before OnStartGame is called, so any events raised while starting already reach the HUD, and
 * OnDestroy detaches the same set. State changes also open the game-over and completed popups and
 * send timing analytics measured from the moment play began.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Solvirel.AU;


public class GameView : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake and cleared in OnDestroy, so it is null whenever no HUD is alive.
    /// </summary>
    public static GameView Instance;

    public Text TestBulletNumber;
    public Slider HpSlider;
    public Slider ArmorSlider;
    public Text ConsumedSecondsLabel;
    public Text LevelLabel;
    public Text TotalEnemyLabel;
    public GameOverPopup GameOverPopup;
    public CompletedLevelPopup CompleledLevelPopup;
    public GamePausedPopup GamePausedPopup;
    public TutorialView TutorialPopup;
    public GameObject CrossHairZoom;


    /// <summary>
    /// Millisecond timestamp taken on entering Playing; the game-over and completion durations are
    /// measured from it.
    /// </summary>
    private long StartTime;

    void Awake()
    {
        Instance = this;
        GameController.Instance.AmmoChangedEvent += OnAmmoChanged;
        GameController.Instance.CurrentGunChangedEvent += OnCurrentGunChanged;
        GameController.Instance.HPChangedEvent += onHpChanged;
        GameController.Instance.APChangedEvent += onApChanged;
        GameController.Instance.OnStateChangedEvent += onStateChanged;
        GameController.Instance.ConsumedTime.OnSecondsChangedEvent += onConsumedSecondsChanged;

        // Fills the ammo label once up front, because no ammo event has fired yet for the gun
        // already held.
        OnAmmoChanged(GameController.Instance.CurrentGun);
        GameController.Instance.OnStartGame();
        TutorialPopup.Show();
    }

    void Start()
    {
    }

    void Update()
    {
        // Calls the controller's under-attack hook once per frame, so that hook runs only while
        // this HUD is active.
        GameController.Instance.OnUpdatedUnderAttack();
    }

    void OnDestroy()
    {
        Instance = null;

        GameController.Instance.AmmoChangedEvent -= OnAmmoChanged;
        GameController.Instance.CurrentGunChangedEvent -= OnCurrentGunChanged;
        GameController.Instance.HPChangedEvent -= onHpChanged;
        GameController.Instance.APChangedEvent -= onApChanged;
        GameController.Instance.OnStateChangedEvent -= onStateChanged;
        GameController.Instance.ConsumedTime.OnSecondsChangedEvent -= onConsumedSecondsChanged;
    }

    void onConsumedSecondsChanged(int ConsumedSecondsGame)
    {
        // Formats the count as mm:ss with zero padding: 125 seconds gives minutes 2 and seconds 5,
        // shown as 02:05. Minutes above 99 print all their digits.
        int minutes = ConsumedSecondsGame / 60;
        int seconds = ConsumedSecondsGame % 60;
        ConsumedSecondsLabel.text = (minutes >= 10 ? "" : "0") + minutes + ":" + (seconds >= 10 ? "" : "0") + seconds;
    }
    void onStateChanged(GameController.GameState state)
    {
        switch (state)
        {
            case GameController.GameState.Ready:
                {
                    HpSlider.maxValue = GameController.FULL_HP;
                    HpSlider.minValue = 0;
                    // The armor bar's ceiling is the equipped armor's maximum durability, or 100
                    // when nothing is equipped.
                    ArmorSlider.maxValue = Store.Manager.EquippedArmor == null ? 100 : Store.Manager.EquippedArmor.MaxDurability;
                    ArmorSlider.minValue = 0;
                    ArmorSlider.value = GameController.Instance.AP;
                    LevelLabel.text = "Lv." + GameController.Instance.SelectedLevelIndex;
                }
                break;
            case GameController.GameState.GameOver:
                GameOverPopup.Show();
                AUManager.Manager.ShowMinXSeconds();
                MyGA.SentGameOver();
                // Elapsed play time in milliseconds since StartTime.
                MyGA.SentTimeToGameOver(Utility.NowMilliseconds - StartTime);
                break;
            case GameController.GameState.Completed:
                CompleledLevelPopup.Show();
                AUManager.Manager.ShowMinXSeconds();
                MyGA.SentComplete();
                MyGA.SentTimeToComplete(Utility.NowMilliseconds - StartTime);
                break;
            case GameController.GameState.Playing:
                TotalEnemyLabel.text = GameController.Instance.TotalEnemiesForLevel + "";
                StartTime = Utility.NowMilliseconds;
                break;
            case GameController.GameState.Pause:
                break;
        }
    }
    void onHpChanged(float newValue, float oldValue)
    {
        // When the old HP is zero or below, the slider is set at once instead of tweening up from
        // an empty bar over half a second.
        if (oldValue <= 0)
        {
            HpSlider.value = newValue;
        }
        else
        {
            DOTween.To(value => { HpSlider.value = value; }, oldValue, newValue, 0.5f);
        }
    }
    void onApChanged(float newValue, float oldValue)
    {
        DOTween.To(value => { ArmorSlider.value = value; }, oldValue, newValue, 0.5f);
    }
    void OnCurrentGunChanged(GunInfor gun)
    {
        OnAmmoChanged(GameController.Instance.CurrentGun);
    }
    void OnAmmoChanged(GunInfor gun)
    {
        // A null gun leaves the label unchanged.
        if (gun == null) return;
        // Shows clip over reserve, such as 12/60, or the infinity sign when ammo is unlimited.
        TestBulletNumber.text = gun.Clip + "/" + (gun.InfinityAmmo ? "∞" : gun.AmmoPack.ToString());
    }
    public void BuyAmmo()
    {
        // Analytics are sent only when the purchase succeeded.
        if (GameController.Instance.BuyAmmo())
            MyGA.PlayingBuyAmmo();
    }
    public void UseMedicKit()
    {
        if (GameController.Instance.UseMedicKit())
            MyGA.PlayingUseMedic();
    }
    public void TestApplyDamage()
    {
        // Debug helper that applies 30 damage at the world origin.
        GameController.Instance.ApplyDamage(30, Vector3.zero, 100);
    }
    public void OnClickPause()
    {
        GamePausedPopup.Show();
    }
    public void ActiveCrossHairZoom()
    {
        CrossHairZoom.SetActive(true);
    }
    public void DeactiveCrossHairZoom()
    {
        CrossHairZoom.SetActive(false);
    }
}
