using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gun tab of the shop: price and button of the gun SlideGuns shows. Awake subscribes before
/// SlideGuns.Start raises its first CurrentGunChangedEvent.
/// </summary>
public class GunShop : MonoBehaviour {

	public SlideGuns SlideGuns;
	public Text PriceText;
	public Text ButtonText;

	void Awake() {
		SlideGuns.CurrentGunChangedEvent += OnCurrentGunChanged;
	}

	void OnDestroy() {
		SlideGuns.CurrentGunChangedEvent -= OnCurrentGunChanged;
	}

	void OnCurrentGunChanged(GunInfor gun) {
		PriceText.text = gun.Price.ToString("#,000");
		ButtonText.text = gun.IsUnlocked ? "Play" : "Unlock";
	}

	/// <summary>
	/// A locked gun is bought, which changes nothing without enough money. An owned one is taken
	/// into play.
	/// </summary>
	public void OnClickedUnlockOrPlay() {
		GunInfor gun = SlideGuns.GetCurrentGun();
		if (!gun.IsUnlocked) {
			gun.Unlock();
			OnCurrentGunChanged(gun);
		} else {
			GameController.Instance.CurrentGun = gun;
			Application.LoadLevel(Scenes.LoadingScene);
		}
	}
}
