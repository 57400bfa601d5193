using UnityEngine;
using UniRx;
using System;

/// <summary>
/// Lazily created singleton holding the picked level and the state of the game in play. It
/// outlives scenes, so views subscribe in Awake and unsubscribe in OnDestroy.
/// </summary>
public class GameController {
	public const float FULL_HP = 100;
	/// <summary>
	/// Seconds each level may last. The first third earns 3 stars, the second 2, the rest 1.
	/// </summary>
	public const int TIME_LIMIT = 180;
	/// <summary>
	/// Seconds UnderAttack stays set after the last OnStartUnderAttack.
	/// </summary>
	public const float UNDER_ATTACK_TIME = 3;

	public const int AWARD_PER_STAR = 1000;
	public const int AWARD_PER_KILL = 100;
	public const int AWARD_PER_HEADSHOT = 200;
	public const int AWARD_PER_LEFT_SECOND = 10;
	public const int AWARD_PER_ACCURACY_PERCENT = 10;

	public enum GameState { Ready, Playing, Pause, GameOver, Completed }

	public delegate void OnGunChanged(GunInfor gun);
	public event OnGunChanged AmmoChangedEvent;
	public event OnGunChanged CurrentGunChangedEvent;

	public delegate void OnPointsChanged(float newValue, float oldValue);
	public event OnPointsChanged HPChangedEvent;
	public event OnPointsChanged APChangedEvent;

	public delegate void OnStateChanged(GameState state);
	public event OnStateChanged OnStateChangedEvent;

	public delegate void OnCounterChanged(int counter);
	public event OnCounterChanged OnKilledCounterChangedEvent;
	public event OnCounterChanged OnHeadShotCounterChangedEvent;

	public delegate void OnPlayerShot(bool hit);
	public event OnPlayerShot OnPlayerShotEvent;

	private static GameController _Instance;
	public static GameController Instance {
		get {
			if (_Instance == null) {
				_Instance = new GameController();
			}
			return _Instance;
		}
	}

	public readonly GameClock ConsumedTime = new GameClock();

	public int SelectedMapIndex { get; private set; }
	public int SelectedLevelIndex { get; private set; }
	public GameState State { get; private set; }
	public float HP { get; private set; }
	/// <summary>
	/// The equipped armor's durability, 0 with none.
	/// </summary>
	public float AP { get; private set; }
	public bool UnderAttack { get; private set; }
	private float _UnderAttackTimer;

	public int TotalEnemiesForLevel { get; private set; }
	public int KilledCounter { get; private set; }
	public int HeadShotCounter { get; private set; }
	public int ShotCounter { get; private set; }
	public int HitCounter { get; private set; }

	// Set when the level is completed
	public float Accuracy { get; private set; }
	public int Stars { get; private set; }
	public int LevelStarsAward { get; private set; }
	public int KilledAward { get; private set; }
	public int HeadShotAward { get; private set; }
	public int LeftTimeAward { get; private set; }
	public int AccuracyAward { get; private set; }
	public int TotalAward { get; private set; }

	private GunInfor _CurrentGun;
	public GunInfor CurrentGun {
		get {
			return _CurrentGun;
		}
		set {
			_CurrentGun = value;
			if (CurrentGunChangedEvent != null) {
				CurrentGunChangedEvent(_CurrentGun);
			}
		}
	}

	private GameController() {
		SelectedMapIndex = 1;
		SelectedLevelIndex = 1;
		_CurrentGun = Store.Manager.Weapons[0];
		ConsumedTime.OnSecondsChangedEvent += OnConsumedSecondsChanged;
	}

	/// <summary>
	/// Never below 0. Reaching 0 ends the game.
	/// </summary>
	public int LeftTime {
		get {
			return Math.Max(0, TIME_LIMIT - ConsumedTime.Seconds);
		}
	}

	public void PickLevel(int mapIndex, int levelIndex) {
		SelectedMapIndex = mapIndex;
		SelectedLevelIndex = levelIndex;
	}

	/// <summary>
	/// Past a map's last level goes to level 1 of the next map, and past the last map to the first.
	/// </summary>
	public void GoNextLevel() {
		if (SelectedLevelIndex < MapInfor.GetMap(SelectedMapIndex).LevelCount) {
			SelectedLevelIndex++;
		} else {
			SelectedMapIndex = SelectedMapIndex < MapInfor.Length ? SelectedMapIndex + 1 : 1;
			SelectedLevelIndex = 1;
		}
	}

	/// <summary>
	/// Called once the play scene exists. The HP event comes after Ready, which sets the bars'
	/// ranges, and its old value 0 makes the bar fill at once.
	/// </summary>
	public void OnStartGame() {
		Armor armor = Store.Manager.EquippedArmor;
		HP = FULL_HP;
		AP = armor == null ? 0 : armor.Durability;
		KilledCounter = HeadShotCounter = ShotCounter = HitCounter = 0;
		UnderAttack = false;
		EnemyView[] enemies = GameObject.FindObjectsOfType<EnemyView>();
		foreach (EnemyView enemy in enemies) {
			enemy.OnKilledEvent += OnEnemyKilled;
		}
		TotalEnemiesForLevel = enemies.Length;

		SetState(GameState.Ready);
		if (HPChangedEvent != null) {
			HPChangedEvent(HP, 0);
		}
		if (OnKilledCounterChangedEvent != null) {
			OnKilledCounterChangedEvent(KilledCounter);
		}
		if (OnHeadShotCounterChangedEvent != null) {
			OnHeadShotCounterChangedEvent(HeadShotCounter);
		}
		SetState(GameState.Playing);
		ConsumedTime.Start();
	}

	private void SetState(GameState state) {
		State = state;
		if (state == GameState.GameOver || state == GameState.Completed) {
			ConsumedTime.Stop();
		}
		if (OnStateChangedEvent != null) {
			OnStateChangedEvent(state);
		}
	}

	private void SetHP(float value) {
		float oldValue = HP;
		HP = value;
		if (HPChangedEvent != null) {
			HPChangedEvent(HP, oldValue);
		}
	}

	/// <summary>
	/// With an armor on and durability left, the armor takes damage × Reduce and HP the rest.
	/// </summary>
	public void ApplyDamage(float damage, Vector3 velocity, float distance) {
		if (State != GameState.Playing) {
			return;
		}
		Armor armor = Store.Manager.EquippedArmor;
		if (armor != null && AP > 0) {
			float armorDamage = damage * armor.Reduce;
			float oldAP = AP;
			AP = Mathf.Max(0, AP - armorDamage);
			armor.Durability = (int)AP;
			damage -= armorDamage;
			if (APChangedEvent != null) {
				APChangedEvent(AP, oldAP);
			}
		}
		SetHP(Mathf.Max(0, HP - damage));
		if (HP <= 0) {
			SetState(GameState.GameOver);
		}
	}

	/// <summary>
	/// Uses one kit from the Store to refill HP. False with no kit left.
	/// </summary>
	public bool UseMedicKit() {
		if (Store.Manager.UseMedicKit()) {
			SetHP(FULL_HP);
			return true;
		}
		return false;
	}

	public bool BuyAmmo() {
		if (CurrentGun.BuyAmmo(20, Store.PRICE_PER_20BULLETS)) {
			if (AmmoChangedEvent != null) {
				AmmoChangedEvent(CurrentGun);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// The player's shot, called by the player's weapon. Ignored without ammo or outside Playing.
	/// </summary>
	public void Shoot(bool hit) {
		if (State != GameState.Playing || CurrentGun.Clip <= 0) {
			return;
		}
		ShotCounter++;
		if (hit) {
			HitCounter++;
		}
		CurrentGun.Shoot();
		if (AmmoChangedEvent != null) {
			AmmoChangedEvent(CurrentGun);
		}
		if (OnPlayerShotEvent != null) {
			OnPlayerShotEvent(hit);
		}
	}

	public void OnStartUnderAttack() {
		UnderAttack = true;
		_UnderAttackTimer = UNDER_ATTACK_TIME;
	}

	/// <summary>
	/// Called every frame.
	/// </summary>
	public void OnUpdatedUnderAttack() {
		if (UnderAttack) {
			_UnderAttackTimer -= Time.deltaTime;
			UnderAttack = _UnderAttackTimer > 0;
		}
	}

	void OnConsumedSecondsChanged(int seconds) {
		if (State == GameState.Playing && LeftTime <= 0) {
			SetState(GameState.GameOver);
		}
	}

	void OnEnemyKilled(EnemyView enemy, HumanParts part) {
		KilledCounter++;
		if (OnKilledCounterChangedEvent != null) {
			OnKilledCounterChangedEvent(KilledCounter);
		}
		if (part == HumanParts.Head) {
			HeadShotCounter++;
			if (OnHeadShotCounterChangedEvent != null) {
				OnHeadShotCounterChangedEvent(HeadShotCounter);
			}
		}
		if (KilledCounter >= TotalEnemiesForLevel) {
			CompleteLevel();
		}
	}

	/// <summary>
	/// Pays the awards into Store money, saves the result when its award beats the saved one and
	/// unlocks the next level of the map.
	/// </summary>
	private void CompleteLevel() {
		int seconds = ConsumedTime.Seconds;
		Accuracy = ShotCounter == 0 ? 0 : HitCounter * 100f / ShotCounter;
		Stars = seconds * 3 <= TIME_LIMIT ? 3 : seconds * 3 <= TIME_LIMIT * 2 ? 2 : 1;
		LevelStarsAward = Stars * AWARD_PER_STAR;
		KilledAward = KilledCounter * AWARD_PER_KILL;
		HeadShotAward = HeadShotCounter * AWARD_PER_HEADSHOT;
		LeftTimeAward = LeftTime * AWARD_PER_LEFT_SECOND;
		AccuracyAward = (int)Accuracy * AWARD_PER_ACCURACY_PERCENT;
		TotalAward = LevelStarsAward + KilledAward + HeadShotAward + LeftTimeAward + AccuracyAward;
		Store.Manager.Money += TotalAward;

		if (TotalAward > Level.Load(SelectedMapIndex, SelectedLevelIndex).Award) {
			Level.Build(SelectedMapIndex, SelectedLevelIndex, KilledCounter, HeadShotCounter, ShotCounter, HitCounter, seconds, Stars, Accuracy, TotalAward).Commit();
		}
		// Level 1 of every map is always unlocked, so only a next level in the same map needs it.
		if (SelectedLevelIndex < MapInfor.GetMap(SelectedMapIndex).LevelCount) {
			Level next = Level.Load(SelectedMapIndex, SelectedLevelIndex + 1);
			next.IsUnlocked = true;
			next.Commit();
		}
		SetState(GameState.Completed);
	}
}

/// <summary>
/// Counts the seconds of game time played: a UniRx timer ticks once a second, so the clock stands
/// still while Time.timeScale is 0.
/// </summary>
public class GameClock {
	public delegate void OnSecondsChanged(int seconds);
	public event OnSecondsChanged OnSecondsChangedEvent;

	public int Seconds { get; private set; }
	private IDisposable _Timer;

	public void Start() {
		Stop();
		Seconds = 0;
		if (OnSecondsChangedEvent != null) {
			OnSecondsChangedEvent(Seconds);
		}
		Tick();
	}

	public void Stop() {
		if (_Timer != null) {
			_Timer.Dispose();
			_Timer = null;
		}
	}

	// The next tick is armed before listeners run, so a listener that stops the clock disposes it.
	private void Tick() {
		_Timer = Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ => {
			Seconds++;
			Tick();
			if (OnSecondsChangedEvent != null) {
				OnSecondsChangedEvent(Seconds);
			}
		});
	}
}
