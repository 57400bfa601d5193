/*
 * Keeps a money label in step with the store, formatted with group separators by N0. After the
 * first value is shown, it counts between the old and new totals over half a second.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MoneyUpdater : MonoBehaviour
{

    public Text MoneyLabel;
    /// <summary>
    /// -1 means nothing has been shown yet.
    /// </summary>
    private int _LastMoney = -1;

    // Use this for initialization
    void Start()
    {
        Store.Manager.MoneyChangedEvent += OnMoneyChanged;
        OnMoneyChanged(Store.Manager.Money);
    }

    void OnMoneyChanged(int money)
    {
        if (_LastMoney < 0)
        {
            MoneyLabel.text = money.ToString("N0");
        }
        else
        {
            DOTween.To(value => { MoneyLabel.text = ((int)value).ToString("N0"); }, _LastMoney, money, 0.5f);
        }
        _LastMoney = money;
    }

    void OnDestroy()
    {
        Store.Manager.MoneyChangedEvent -= OnMoneyChanged;
    }
}
