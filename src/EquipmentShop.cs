/*
 * Lists the medic packs defined in Store.MEDIC_PACKS and buys one when its button is clicked;
 * button N buys pack N-1.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class EquipmentShop : MonoBehaviour {
	
	public EquipmentView[] Items;
	
	[Serializable]
	public class EquipmentView {
		public Text QuantityText;
		public Text PriceText;
	}
	
	// Use this for initialization
	void Start () {
		// Loops over the Store's packs, so Items must hold at least as many entries (six), in the
		// same order.
		for (int i = 0; i < Store.MEDIC_PACKS.Length; i++) {
			Items[i].PriceText.text = Store.MEDIC_PACKS[i].Price.ToString("#,000");
			Items[i].QuantityText.text = "+ " + Store.MEDIC_PACKS[i].Quantity.ToString() + " Packs";
		}
	}

	public void OnClickedItem1() {
		// A failed purchase leaves money and kits unchanged; the Store raises its change events
		// only on success.
		Store.Manager.BuyMedicPack(Store.MEDIC_PACKS[0]);
	}
		
	public void OnClickedItem2() {
		Store.Manager.BuyMedicPack(Store.MEDIC_PACKS[1]);
	}
		
	public void OnClickedItem3() {
		Store.Manager.BuyMedicPack(Store.MEDIC_PACKS[2]);
	}
		
	public void OnClickedItem4() {
		Store.Manager.BuyMedicPack(Store.MEDIC_PACKS[3]);
	}
	
	public void OnClickedItem5() {
		Store.Manager.BuyMedicPack(Store.MEDIC_PACKS[4]);
	}
	
	public void OnClickedItem6() {
		Store.Manager.BuyMedicPack(Store.MEDIC_PACKS[5]);
	}
}
