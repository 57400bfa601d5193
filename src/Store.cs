/*
 * Central store kept as a lazily created singleton behind Manager. It caches money, gold and medic
 * kits from PlayerPrefs on first read, writes each change back and raises a change event. It also
 * defines the armor, gun and medic pack catalogue. RequestPay is the shared payment check for gun
 * and armor purchases, upgrades and repairs, while medic kit purchases compare and subtract Money
 * directly.
 */
using UnityEngine;

// Chú ý: tiền phải luôn >= 0
public class Store {
	public static readonly int MEDIC_KIT_PRICE = 1000;
	
	/// <summary>
	/// This is also the per-bullet rate GunInfor.BuyAmmo uses for its fallback. The bundles below
	/// are cheaper, with 100 bullets costing 150 instead of 200.
	/// </summary>
	public static readonly int PRICE_PER_BULLET = 2;
	public static readonly int PRICE_PER_20BULLETS = 40;
	public static readonly int PRICE_PER_50BULLETS = 80;
	public static readonly int PRICE_PER_100BULLETS = 150;
	
	// Medic packs

	public static readonly MedicPack[] MEDIC_PACKS = new MedicPack[] {
		new MedicPack(1, MEDIC_KIT_PRICE),
		new MedicPack(3, MEDIC_KIT_PRICE * 3f * 0.97f),
		new MedicPack(5, MEDIC_KIT_PRICE * 5f * 0.95f),
		new MedicPack(10, MEDIC_KIT_PRICE * 10f * 0.9f),
		new MedicPack(20, MEDIC_KIT_PRICE * 20f * 0.8f),
		new MedicPack(50, MEDIC_KIT_PRICE * 50f * 0.5f)
	};

	// Damage tối đa mà client đạt được khi upgrade damage hết cỡ
	public static readonly int MAX_DAMAGE = 400;
	
	// ClipSize tối đa mà client đạt được khi upgrade đạn hết cỡ
	public static readonly int MAX_CLIP_SIZE = 50;
	
	public delegate void OnMoneyChanged(int money);
	public event OnMoneyChanged MoneyChangedEvent;

	public delegate void OnGoldChanged(int gold);
	public event OnGoldChanged GoldChangedEvent;

	public delegate void OnMedicKitChanged(int medicKit);
	public event OnMedicKitChanged MedicKitChangedEvent;

	// Singletor instance
	private static Store _Instance;
	/// <summary>
	/// Created on first access; the constructor is private, so every caller shares this instance
	/// and its cached values.
	/// </summary>
	public static Store Manager {
		get {
			if (_Instance == null) {
				_Instance = new Store();
			}
			return _Instance;
		}
	}

	/// <summary>
	/// Used only when PlayerPrefs has no saved value.
	/// </summary>
	private readonly int StartMoney = 36363636;
	private readonly int StartGold = 36363636;
	/// <summary>
	/// -1 means not loaded yet; the getters replace it with the saved value on first read.
	/// </summary>
	private int _Money = -1;
	private int _Gold = -1;
	private int _MedicKit = -1;
	
	public Armor Armor1 = new Armor(Armor.Type.Armor1, 200, 0.003f, 0.1f, 1 * 36);
	public Armor Armor2 = new Armor(Armor.Type.Armor2, 300,  0.005f, 0.2f, 1 * 36);
	public Armor Armor3 = new Armor(Armor.Type.Armor3, 400, 0.010f, 0.4f, 1 * 36);
	
	/// <summary>
	/// Null until EquippedArmorType is first read, then caches the saved choice.
	/// </summary>
	private Armor.Type? _EquippedArmor;

	/// <summary>
	/// Arguments follow the GunInfor constructor order. This gun is the only one created unlocked
	/// and with infinite ammo.
	/// </summary>
	private static readonly GunInfor GunM24Rifle = new GunInfor(
		GunInfor.GunType.M24Rifle, 
		15000, 
		10, 
		new float[] { 20, 10 }, 
		false,
		true,
		120,
		new int[] { 100, 110, 120, 130, 140 }, 
		new int[] { 3, 5, 10, 15, 20 }, 
		new float[] { 0.8f}, 
		new int[] { 1000, 1200, 1500, 2000, 3000},
		true
	);
	
	private static readonly GunInfor GunModel700 = new GunInfor(
		GunInfor.GunType.Model700Rifle, 
		25000, 
		5, 
		new float[] { 15, 5 }, 
		true,
		false,
		200,
		new int[] { 100, 110, 120, 130, 140 }, 
		new int[] { 10, 15, 20, 25, 30 }, 
		new float[] {1f, 0.8f, 0.6f, 0.4f, 0.2f}, 
		new int[] { 1000, 1200, 1500, 2000, 3000},
		false
	);
	
	private static readonly GunInfor GunHeavySniper = new GunInfor(
		GunInfor.GunType.HeavySniperRifle, 
		30000, 
		20, 
		new float[] { 10, 3, 1 }, 
		true,
		false,
		120,
		new int[] { 150, 200, 250, 300, 400 }, 
		new int[] { 10, 15, 20, 25, 30 }, 
		new float[] {2f, 1.5f, 1.2f, 0.9f, 0.7f}, 
		new int[] { 1000, 1200, 1500, 2000, 3000},
		false
	);
	
	private static readonly GunInfor GunMG5 = new GunInfor(
		GunInfor.GunType.MG5, 
		15000, 
		2, 
		new float[0], 
		true,
		false,
		150,
		new int[] { 30, 40, 50, 60, 70 }, 
		new int[] { 20, 25, 30, 35, 40 }, 
		new float[] {0.5f, 0.4f, 0.3f, 0.2f, 0.1f}, 
		new int[] { 1000, 1200, 1500, 2000, 3000},
		false
	);
	private static readonly GunInfor GunFrench = new GunInfor(
		GunInfor.GunType.FrenchAssaultRifle, 
		20000, 
		2, 
		new float[0], 
		true,
		false,
		150,
		new int[] { 40, 50, 60, 70, 80 },
		new int[] { 25, 30, 35, 40, 45 }, 
		new float[] {0.5f, 0.4f, 0.3f, 0.2f, 0.1f}, 
		new int[] { 1000, 1200, 1500, 2000, 3000},
		false
	);
	
	private static readonly GunInfor GunAGU = new GunInfor(
		GunInfor.GunType.AGUAssaultRifle, 
		25000, 
		2, 
		new float[] { 20 }, 
		true,
		false,
		150,
		new int[] { 40, 50, 60, 70, 80 }, 
		new int[] { 30, 35, 40, 45, 50 }, 
		new float[] {0.5f, 0.4f, 0.3f, 0.2f, 0.1f}, 
		new int[] { 1000, 1200, 1500, 2000, 3000},
		false
	);
	
	// Danh sách súng ở đây, sắp xếp theo đúng lần mở khóa của chúng, trước tiên là lần mở khóa 1, 2, 3 vv.
	public GunInfor[] Weapons = new GunInfor[] {
		GunM24Rifle, GunAGU, GunModel700, GunMG5, GunHeavySniper, GunFrench
    };
	
	// Constructor
	private Store() {}
	
	public int Money {
		get {
			if (_Money < 0) {
				_Money = PlayerPrefs.GetInt("Money", StartMoney);
			}
			return _Money;
		}
		set {
			// The set only takes effect after the cache is loaded. Compound updates such as Money
			// -= cost read the getter first, while a bare assignment before any read is ignored.
			if (_Money >= 0) {
				_Money = value;
				PlayerPrefs.SetInt("Money", _Money);
				if (MoneyChangedEvent != null) {
					MoneyChangedEvent(_Money);
				}
			}
		}
	}
	
	public int Gold {
		get {
			if (_Gold < 0) {
				_Gold = PlayerPrefs.GetInt("Gold", StartGold);
			}
			return _Gold;
		}
		set {
			if (_Gold >= 0) {
				_Gold = value;
				PlayerPrefs.SetInt("Gold", _Gold);
				if (GoldChangedEvent != null) {
					GoldChangedEvent(_Gold);
				}
			}
		}
	}
	
	public int MedicKit {
		get {
			if (_MedicKit < 0) {
				_MedicKit = PlayerPrefs.GetInt("MedicKit", 0);
			}
			return _MedicKit;
		}
		private set {
			if (_MedicKit >= 0) {
				_MedicKit = value;
				PlayerPrefs.SetInt("MedicKit", _MedicKit);
				if (MedicKitChangedEvent != null) {
					MedicKitChangedEvent(_MedicKit);
				}
			}
		}
	}
	
	/// <summary>
	/// Returns false with zero kits and leaves the count unchanged.
	/// </summary>
	public bool UseMedicKit() {
		if (MedicKit > 0) {
			MedicKit -= 1;
			return true;
		}
		return false;
	}
	
	public bool BuyMedicKit(int quantity) {
		// Buys kits at full price: 3 kits cost 3000 here, while MEDIC_PACKS sells 3 for 2910 (1000
		// * 3 * 0.97).
		int price = quantity * MEDIC_KIT_PRICE;
		if (price <= Money) {
			Money -= price;
			MedicKit += quantity;
			return true;
		} 
		return false;
	}

	public bool BuyMedicPack(MedicPack medicPack) {
		// The price is checked against Money before the subtraction, so money never goes negative
		// here.
		if (medicPack.Price <= Money) {
			Money -= medicPack.Price;
			MedicKit += medicPack.Quantity;
			
			// GA {
			MyGA.BuyMedicPack(medicPack.Quantity);
			// GA }

			return true;
		}
		return false;
	}


	// Armor
	private Armor.Type EquippedArmorType {
		get {
			if (_EquippedArmor == null) {
				// Without a saved value this is Armor.Type.None, so EquippedArmor returns null.
				_EquippedArmor = (Armor.Type) PlayerPrefs.GetInt("EquippedArmor", (int)Armor.Type.None);
			}
			return (Armor.Type)_EquippedArmor;
		}
		set {
			if (_EquippedArmor != value) {
				_EquippedArmor = value;
				PlayerPrefs.SetInt("EquippedArmor", (int)_EquippedArmor);
			}
		}
	}
	
	/// <summary>
	/// Maps the stored type to one of the three Armor fields. None or any other value gives null,
	/// which ArmorShop compares against.
	/// </summary>
	public Armor EquippedArmor {
		get {
			if (EquippedArmorType == Armor.Type.Armor1) {
				return Armor1;
			} else if (EquippedArmorType == Armor.Type.Armor2) {
				return Armor2;
			} else if (EquippedArmorType == Armor.Type.Armor3) {
				return Armor3;
			}
			return null;
		}
	}
	
	/// <summary>
	/// Acts on the armor's state. Locked armor is paid for, unlocked and equipped at once; the
	/// equipped armor is unequipped; any other unlocked armor becomes equipped. Only a successful
	/// purchase returns true, and a failed payment changes nothing.
	/// </summary>
	public bool BuyOrUseArmor(Armor armor) {
		if (!armor.IsUnlocked) {
			if (RequestPay(armor.Price)) {
				armor.Unlock();
				EquippedArmorType = armor.Kind;
				
				// GA {
				MyGA.BuyArmor(armor.Kind.ToString()); 
				// GA }

				return true;
			}
		} else if (EquippedArmorType == armor.Kind) {
			EquippedArmorType = Armor.Type.None;
		} else {
			EquippedArmorType = armor.Kind;
		}
		return false;
	}
	
	public bool RepairArmor(Armor armor) {
		// Charges RepairCost only when the armor reports that it needs repair, so a repaired armor
		// costs nothing.
		if (armor.ShouldRepaire() && RequestPay(armor.RepairCost)) {
			armor.Repaire();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the same static instances listed in Weapons; an unknown type gives null.
	/// </summary>
	public GunInfor GetGunByType(GunInfor.GunType Type) {
		if (Type == GunInfor.GunType.M24Rifle) {
			return GunM24Rifle;
		} else if (Type == GunInfor.GunType.Model700Rifle) {
			return GunModel700;
		} else if (Type == GunInfor.GunType.HeavySniperRifle) {
			return GunHeavySniper;
		} else if (Type == GunInfor.GunType.MG5) {
			return GunMG5;
		} else if (Type == GunInfor.GunType.FrenchAssaultRifle) {
			return GunFrench;
		} else if (Type == GunInfor.GunType.AGUAssaultRifle) {
			return GunAGU;
		}
		return null;
	}

	
	/// <summary>
	/// Pays only when the full cost is covered: with Money 1000, a cost of 1500 returns false and
	/// leaves Money at 1000.
	/// </summary>
	public bool RequestPay(int cost) {
		if (Money >= cost) {
			Money -= cost;
			return true;
		}
		return false;
	}
}
