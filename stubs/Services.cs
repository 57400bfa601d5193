// Stand-ins for the ad service (Solvirel.AU.AUManager) and the analytics service (MyGA): plain,
// they only log what they would show or send.
using UnityEngine;

namespace Solvirel.AU
{
    public class AUManager
    {
        public static readonly AUManager Manager = new AUManager();

        public void ShowMinXSeconds() { Debug.Log("Ad: an ad would show here"); }
    }
}

public static class MyGA
{
    static void Send(string name, object value = null) { Debug.Log("Analytics: " + name + (value == null ? "" : " " + value)); }

    public static void PlayingBuyHP() { Send("PlayingBuyHP"); }
    public static void PlayingBuyAmmo() { Send("PlayingBuyAmmo"); }
    public static void PlayingUseMedic() { Send("PlayingUseMedic"); }
    public static void BuyMedicPack(int quantity) { Send("BuyMedicPack", quantity); }
    public static void BuyArmor(string armor) { Send("BuyArmor", armor); }
    public static void SentGameOver() { Send("GameOver"); }
    public static void SentTimeToGameOver(long milliseconds) { Send("TimeToGameOver", milliseconds); }
    public static void SentComplete() { Send("Complete"); }
    public static void SentTimeToComplete(long milliseconds) { Send("TimeToComplete", milliseconds); }
}
