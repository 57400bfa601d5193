/*
 * Button handler that buys the configured number of medic kits and logs an analytics event.
 */
using UnityEngine;

public class MedicKitSeller : MonoBehaviour
{
    public int Quantity = 1;
	public void BuyMedicKit()
    {
        Store.Manager.BuyMedicKit(Quantity);
        MyGA.PlayingBuyHP();
    }
}
