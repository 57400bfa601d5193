/*
 * Holds a medic pack's kit count and price; the float price is truncated to int.
 */
using UnityEngine;

public class MedicPack {
	public readonly int Price;
	public readonly int Quantity;
	
	public MedicPack(int Quantity, float Price) {
		this.Quantity = Quantity;
		this.Price = (int)Price;
	}
}
