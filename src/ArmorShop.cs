/*
 * Drives a shop panel for three armors. Each armor has its own set of UI widgets, and every
 * refresh copies the state of the matching Store.Manager armor into them. The buy/use and repair
 * handlers forward to Store.Manager and then redraw all three panels, because equipping one armor
 * changes the button label of the others.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArmorShop : MonoBehaviour {
	
	[Header ("Armor 1")]
	public Text Armor1ReduceText;
	public Text Armor1RegenerationText;
	public Text Armor1DurabilityText;
	public Text Armor1PriceText;
	public Text Armor1ButtonText;
	public Button Armor1Button;
	public Image Armor1LockImage;
	public Button Armor1RepairButton;
	public Text Armor1RepairCostButton;
	
	[Header ("Armor 2")]
	public Text Armor2ReduceText;
	public Text Armor2RegenerationText;
	public Text Armor2DurabilityText;
	public Text Armor2PriceText;
	public Text Armor2ButtonText;
	public Button Armor2Button;
	public Image Armor2LockImage;
	public Button Armor2RepairButton;
	public Text Armor2RepairCostButton;

	[Header ("Armor 3")]
	public Text Armor3ReduceText;
	public Text Armor3RegenerationText;
	public Text Armor3DurabilityText;
	public Text Armor3PriceText;
	public Text Armor3ButtonText;
	public Button Armor3Button;
	public Image Armor3LockImage;
	public Button Armor3RepairButton;
	public Text Armor3RepairCostButton;

	
	// Use this for initialization
	void Start () {
		UpdateInforAll();
	}

	private void UpdateInforAll() {
		UpdateInfor(Armor1DurabilityText, Armor1PriceText, Armor1ButtonText, Armor1Button, Armor1LockImage, Armor1RepairButton, Armor1RepairCostButton, Store.Manager.Armor1, Armor1ReduceText);
		UpdateInfor(Armor2DurabilityText, Armor2PriceText, Armor2ButtonText, Armor2Button, Armor2LockImage, Armor2RepairButton, Armor2RepairCostButton, Store.Manager.Armor2, Armor2ReduceText);
		UpdateInfor(Armor3DurabilityText, Armor3PriceText, Armor3ButtonText, Armor3Button, Armor3LockImage, Armor3RepairButton, Armor3RepairCostButton, Store.Manager.Armor3, Armor3ReduceText);
	}
	
	/// <summary>
	/// Fills one armor panel from its Armor object. Prices use the format "#,000", which pads to
	/// three digits and groups thousands, so 5 shows "005" and 1500 shows "1,500". The repair
	/// button and its cost appear only while the armor reports that it needs repair. The lock image
	/// hides once the armor is unlocked.
	/// </summary>
	private void UpdateInfor(Text durabilityText, Text priceText, Text buttonText, Button buyButton, Image lockImage, Button repairButton, Text repairCostText, Armor armor, Text reduceText) {
		durabilityText.text = "Durability " + armor.Durability + "/" + armor.MaxDurability;
		priceText.text = armor.Price.ToString("#,000");
		lockImage.gameObject.SetActive(!armor.IsUnlocked);
		repairButton.gameObject.SetActive(armor.ShouldRepaire());
		if (armor.ShouldRepaire()) {
			repairCostText.text = armor.RepairCost.ToString("#,000");
		}
		// The label matches what Store.BuyOrUseArmor does on the next click: locked armor is
		// bought, the equipped armor is unequipped, and any other armor is equipped.
		if (!armor.IsUnlocked) {
			buttonText.text = "Unlock";
		} else if (Store.Manager.EquippedArmor == armor) {
			buttonText.text = "Equipped";
		} else {
			buttonText.text = "Use";
		}
		// The int cast truncates, so a Reduce of 0.25 reads "Reduce 25 %".
		reduceText.text = "Reduce " + ((int)(armor.Reduce * 100f)) + " %";
	}
	
	public void OnClickedBuyOrUseArmor1() {
		BuyArmor(Store.Manager.Armor1);
	}
	
	public void OnClickedBuyOrUseArmor2() {
		BuyArmor(Store.Manager.Armor2);
	}

	public void OnClickedBuyOrUseArmor3() {
		BuyArmor(Store.Manager.Armor3);
	}
	
	public void OnClickedRepairArmor1() {
		RepairArmor(Store.Manager.Armor1);
	}
	
	public void OnClickedRepairArmor2() {
		RepairArmor(Store.Manager.Armor2);
	}

	public void OnClickedRepairArmor3() {
		RepairArmor(Store.Manager.Armor3);
	}

	private void RepairArmor(Armor armor) {
		Store.Manager.RepairArmor(armor);
		UpdateInforAll();
	}
	
	private void BuyArmor(Armor armor) {
		Store.Manager.BuyOrUseArmor(armor);
		UpdateInforAll();
	}
}
