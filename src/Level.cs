using UnityEngine;

/// <summary>
/// Result record for one level, saved to PlayerPrefs under a prefix built from map and level index.
/// </summary>
public class Level {
	public int MapIndex = 0;
	public int LevelIndex = 0;
	
	private string _Key;
	public bool IsUnlocked = false;
	public int KilledCounter = 0;
	public int HeadShotCounter = 0;
	public int ShotCounter = 0;
	public int HitCounter = 0;
	public int TimeComplete = 0; // Theo giây
	public int Stars = 0; // Star 1, 2, 3 sao, mỗi sao sẽ tương ứng với 1 mốc thời gian hoàn thành trong game tùy theo level, nếu time < mốc nào đó thì đạt sao đó
	public float Accuracy = 0; // Tỷ lệ HitCounter / ShotCounter
	public int Award = 0;
	
	public Level() {
	}
	
	// Key mỗi level là duy nhất, không đổi, dùng để lưu vào PlayerPrefs
	private string Key {
		// Cached on first use. Changing MapIndex or LevelIndex afterwards still uses the old
		// prefix. Example: map 2, level 3 gives "Map2_Level3_".
		get {
			if (_Key == null) {
				_Key = "Map" + MapIndex + "_Level" + LevelIndex + "_";
			}
			return _Key;
		}
	}
	
	/// <summary>
	/// Initialize reads back the same key names, so the two lists must stay in step.
	/// </summary>
	public void Commit() {
		PlayerPrefs.SetInt (Key + "IsUnlocked", this.IsUnlocked == false ? 0 : 1);
		PlayerPrefs.SetInt (Key + "KilledCounter", this.KilledCounter);
		PlayerPrefs.SetInt (Key + "HeadShotCounter", this.HeadShotCounter);
		PlayerPrefs.SetInt (Key + "ShotCounter", this.ShotCounter);
		PlayerPrefs.SetInt (Key + "HitCounter", this.HitCounter);
		PlayerPrefs.SetInt (Key + "TimeComplete", this.TimeComplete);
		PlayerPrefs.SetInt (Key + "Stars", this.Stars);
		PlayerPrefs.SetFloat (Key + "Accuracy", this.Accuracy);
		PlayerPrefs.SetInt (Key + "Award", this.Award);
		PlayerPrefs.Save();
	}
	
	public void Initialize() {
		// LevelIndex 1, not 0, is the one always unlocked.
		IsUnlocked = LevelIndex == 1 || PlayerPrefs.GetInt (Key + "IsUnlocked", 0) == 1; // Level đầu tiên mặc định được mở khóa tất cả mọi khi
		KilledCounter = PlayerPrefs.GetInt (Key + "KilledCounter", 0);
		HeadShotCounter = PlayerPrefs.GetInt (Key + "HeadShotCounter", 0);
		ShotCounter = PlayerPrefs.GetInt (Key + "ShotCounter", 0);
		HitCounter = PlayerPrefs.GetInt (Key + "HitCounter", 0);
		TimeComplete = PlayerPrefs.GetInt (Key + "TimeComplete", 0);
		Stars = PlayerPrefs.GetInt (Key + "Stars", 0);
		Accuracy = PlayerPrefs.GetFloat (Key + "Accuracy", 0);
		Award = PlayerPrefs.GetInt (Key + "Award", 0);
	}
	
	public static Level Load(int MapIndex, int LevelIndex) {
		Level level = new Level();
		level.MapIndex = MapIndex;
		level.LevelIndex = LevelIndex;
		// The indexes are set first because Key is built from them on first access.
		level.Initialize(); // Load from Player Prefs
		return level;
	}
	
	/// <summary>
	/// Nothing is persisted until Commit is called.
	/// </summary>
	public static Level Build(int MapIndex, int LevelIndex, int KilledCounter, int HeadShotCounter, int ShotCounter, int HitCounter, int TimeComplete, int Stars, float Accuracy, int Award) {
		Level level = new Level();
		level.MapIndex = MapIndex;
		level.LevelIndex = LevelIndex;
		level.IsUnlocked = true; // Chưa mở khóa thì sao build đc mà mở khóa Level
		level.KilledCounter = KilledCounter;
		level.HeadShotCounter = HeadShotCounter;
		level.ShotCounter = ShotCounter;
		level.HitCounter = HitCounter;
		level.TimeComplete = TimeComplete;
		level.Stars = Stars;
		level.Accuracy = Accuracy;
		level.Award = Award;
		return level;
	}
}
