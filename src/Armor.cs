using UnityEngine;

/// <summary>
/// One armor from the shop. Its progress is stored in PlayerPrefs under keys built from the Type
/// member name, as GunInfor stores its own.
/// </summary>
public class Armor {
	public enum Type {
		None = 0,
		Armor1 = 1,
		Armor2 = 2,
		Armor3 = 3
	}

	public readonly Type Kind;
	public readonly int MaxDurability;
	public readonly float Regeneration;
	/// <summary>
	/// The share of each hit that the armor takes instead of HP.
	/// </summary>
	public readonly float Reduce;
	public readonly int Price;

	public Armor(Type kind, int maxDurability, float regeneration, float reduce, int price) {
		this.Kind = kind;
		this.MaxDurability = maxDurability;
		this.Regeneration = regeneration;
		this.Reduce = reduce;
		this.Price = price;
	}

	/// <summary>
	/// An unsaved armor starts at full durability.
	/// </summary>
	public int Durability {
		get {
			return PlayerPrefs.GetInt("Armor_" + Kind.ToString() + "_Durability", MaxDurability);
		}
		set {
			PlayerPrefs.SetInt("Armor_" + Kind.ToString() + "_Durability", value);
			PlayerPrefs.Save();
		}
	}

	public bool IsUnlocked {
		get {
			return PlayerPrefs.GetInt("Armor_IsUnlocked_" + Kind.ToString(), 0) == 1;
		}
		private set {
			PlayerPrefs.SetInt("Armor_IsUnlocked_" + Kind.ToString(), value == false ? 0 : 1);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Charges nothing: Store takes the price before calling it.
	/// </summary>
	public void Unlock() {
		IsUnlocked = true;
	}

	public bool ShouldRepaire() {
		return Durability < MaxDurability;
	}

	/// <summary>
	/// The missing share of durability times the price, truncated. Example: 150/200 at price 36
	/// costs 9.
	/// </summary>
	public int RepairCost {
		get {
			return (MaxDurability - Durability) * Price / MaxDurability;
		}
	}

	public void Repaire() {
		Durability = MaxDurability;
	}
}
