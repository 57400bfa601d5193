/*
 * Describes one gun: fixed stats passed to the constructor, plus per-gun progress kept in
 * PlayerPrefs under keys built from the GunType name (upgrade levels, loaded clip, spare ammo and
 * unlock flag). The three level indexes pick the current value from DamageLevels, ClipSizeLevels
 * and FireRateLevels, and they also index the shared UpgradePrices array. Unlocking, ammo
 * purchases and upgrades charge through Store.Manager.RequestPay. Shoot and Reload move rounds
 * between AmmoPack and Clip.
 */
using UnityEngine;

public class GunInfor
{
	public readonly GunType Type;
	
	public readonly int Price;
	
	public readonly float KickPower;
	
	public readonly float[] ZoomList; // [First Shot Zoom OutRate, ...., Default Zoom OutRate]
	
	public readonly bool SemiAuto;
	
	public readonly bool InfinityAmmo;
	
	public readonly int AmmoPackMax;
	
	public readonly int[] DamageLevels;
	
	public readonly int[] ClipSizeLevels;
	
	public readonly float[] FireRateLevels;
	
	public readonly int[] UpgradePrices; // Tương ứng với mỗi cấp nâng cấp
	
	public GunInfor(GunType type, int price, float kickPower, float[] zoomList, bool semiAuto, bool infinityAmmo, int ammoPackMax, int[] damageLevels, int[] clipSizeLevels, float[] fireRateLevels, int[] upgradePrices, bool isUnlocked) {
		this.Type = type;
		this.Price = price;
		this.KickPower = kickPower;
		this.ZoomList = zoomList;
		this.SemiAuto = semiAuto;
		this.InfinityAmmo = infinityAmmo;
		this.AmmoPackMax = ammoPackMax;
		this.DamageLevels = damageLevels;
		this.ClipSizeLevels = clipSizeLevels;
		this.FireRateLevels = fireRateLevels;
		this.UpgradePrices = upgradePrices;
		// Only a true flag is written, so a gun created locked keeps whatever unlock state was
		// saved earlier.
		if (isUnlocked) {
			IsUnlocked = isUnlocked;
		}
	}
	
	public int DamageLevelIndex {
		get {
			return PlayerPrefs.GetInt ("Gun_" + Type.ToString() + "_DamageLevel", 0);
		}
		set {
			PlayerPrefs.SetInt ("Gun_" + Type.ToString() + "_DamageLevel", value);
			PlayerPrefs.Save();
		}
	}
	
	public int ClipSizeLevelIndex {
		get {
			return PlayerPrefs.GetInt ("Gun_" + Type.ToString() + "_ClipSizeLevelIndex", 0);
		}
		set {
			PlayerPrefs.SetInt ("Gun_" + Type.ToString() + "_ClipSizeLevelIndex", value);
			PlayerPrefs.Save();
		}
	}
	
	public int FireRateLevelIndex {
		get {
			return PlayerPrefs.GetInt ("Gun_" + Type.ToString() + "_FireRateLevelIndex", 0);
		}
		set {
			PlayerPrefs.SetInt ("Gun_" + Type.ToString() + "_FireRateLevelIndex", value);
			PlayerPrefs.Save();
		}
	}
	
	public int Damage {
		get {
			return DamageLevels[DamageLevelIndex];
		}
	}
	
	public float FireRate {
		get {
			return FireRateLevels[FireRateLevelIndex];
		}
	}
	
	public int ClipSize {
		get {
			return ClipSizeLevels[ClipSizeLevelIndex];
		}
	}
	
	/// <summary>
	/// The price of the next step is read at the current index, so at damage level 2 the upgrade
	/// costs UpgradePrices[2].
	/// </summary>
	public int DamageUpgradePrice {
		get {
		 	return UpgradePrices[DamageLevelIndex];
		}
	}
	
	public int ClipSizeUpgradePrice {
		get {
		 	return UpgradePrices[ClipSizeLevelIndex];
		}
	}
	
	public int FireRateUpgradePrice  {
		get {
		 	return UpgradePrices[FireRateLevelIndex];
		}
	}
	
	public int Clip {
		get {
			// Defaults to the current ClipSize, so a gun with no saved clip starts fully loaded;
			// AmmoPack defaults to 100.
			return PlayerPrefs.GetInt ("Gun_" + Type.ToString() + "_Clip", ClipSize);
		}
		private set {
			PlayerPrefs.SetInt ("Gun_" + Type.ToString() + "_Clip", value);
			PlayerPrefs.Save();
		}
	}
	
	public int AmmoPack {
		get {
			return PlayerPrefs.GetInt ("Gun_" + Type.ToString() + "_AmmoPack", 100);
		}
		private set {
			PlayerPrefs.SetInt ("Gun_" + Type.ToString() + "_AmmoPack", value);
			PlayerPrefs.Save();
		}
	}

	public bool IsUnlocked {
		get {
			return PlayerPrefs.GetInt("Gun_IsUnlocked_" + Type.ToString(), 0) == 1;
		}
		private set {
			PlayerPrefs.SetInt("Gun_IsUnlocked_" + Type.ToString(), value == false ? 0 : 1);
			PlayerPrefs.Save();
		}
	}
	
	public bool Unlock() {
		if (!IsUnlocked && Store.Manager.RequestPay(Price)) {
			IsUnlocked = true;
		}
		return IsUnlocked;
	}

	public bool BuyAmmo(int number, int price) {
		if (!IsUnlocked || InfinityAmmo) { // Chưa mua súng hoặc mua súng ko giới hạn đạn thì ko cho mua đạn
			return false;
		}
		
		// First tries the requested bundle while the pack stays at or below 1000. If that fails,
		// it falls back to as many single bullets as the money covers, capped at 500. Example:
		// with a pack of 100, asking for 100 bullets at 150 with Money 80, the first payment
		// fails; then 40 bullets for 80 bring the pack to 140.
		if (AmmoPack + number <= 1000 && Store.Manager.RequestPay(price)) {
			AmmoPack += number;
			return true;
		}
		
		int maxAmmosCanBuy = Store.Manager.Money / Store.PRICE_PER_BULLET;
		int newPrice = maxAmmosCanBuy * Store.PRICE_PER_BULLET;
		if (maxAmmosCanBuy > 0 && (AmmoPack + maxAmmosCanBuy <= 500) && Store.Manager.RequestPay(newPrice)) {
			AmmoPack += maxAmmosCanBuy;
			return true;
		}
		
		return false;
	}
	
	public void Shoot() {
		// Trừ đạn trong clip
		if (Clip > 0) {
			Clip -= 1;
		}
		
		// Nếu hết đạn bắn tất cả đạn trong ammo pack sẽ được nạp tự động vào clip
		if (Clip <= 0) {
			Reload();
		}
	}
	
	public void Reload() {
		int quantityAfterReload = ClipSize - Clip;
		// Example: ClipSize 10, Clip 0 and AmmoPack 4 give Clip 4 and AmmoPack 0. With
		// InfinityAmmo, the first branch does not reduce the pack.
		if (AmmoPack >= quantityAfterReload) {
			Clip += quantityAfterReload;
			AmmoPack -= InfinityAmmo ? 0 : quantityAfterReload;
		} else {
			Clip += AmmoPack;
			AmmoPack = 0;
		}
	}
	
	public bool UpgradeDamage() {
		if (CanUpgradeDamage() && Store.Manager.RequestPay(DamageUpgradePrice)) {
			DamageLevelIndex += 1;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// The gun must be unlocked, and with five damage levels the index stops at 4.
	/// </summary>
	public bool CanUpgradeDamage() {
		return DamageLevelIndex < DamageLevels.Length - 1 && IsUnlocked;
	}
	
	public bool UpgradeClipSize() {
		if (CanUpgradeClipSize() && Store.Manager.RequestPay(ClipSizeUpgradePrice)) {
			ClipSizeLevelIndex += 1;
			return true;
		}
		return false;
	}
	
	public bool CanUpgradeClipSize() {
		return ClipSizeLevelIndex < ClipSizeLevels.Length - 1 && IsUnlocked;
	}
	
	public bool UpgradeFireRate() {
		if (CanUpgradeFireRate() && Store.Manager.RequestPay(FireRateUpgradePrice)) {
			FireRateLevelIndex += 1;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// With a one-entry FireRateLevels array, as M24Rifle has in Store, 0 &lt; 0 fails and no fire
	/// rate upgrade is offered.
	/// </summary>
	public bool CanUpgradeFireRate() {
		return FireRateLevelIndex < FireRateLevels.Length - 1 && IsUnlocked;
	}

	public enum GunType {
		M24Rifle = 0,
		Model700Rifle = 1,
		FrenchAssaultRifle = 2,
		MG5 = 3,
		AGUAssaultRifle = 4,
		HeavySniperRifle = 5
	}
}
