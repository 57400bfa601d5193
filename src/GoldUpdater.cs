/*
 * Keeps a gold label in step with the store. After the first value is shown, it counts between the
 * old and new totals over half a second.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GoldUpdater : MonoBehaviour {

    public Text GoldLabel;
    /// <summary>
    /// -1 marks that nothing has been shown yet, so the first value is written directly.
    /// </summary>
    private int _LastGold = -1;

    // Use this for initialization
    void Start()
    {
        Store.Manager.GoldChangedEvent += OnGoldChanged;
        OnGoldChanged(Store.Manager.Gold);
    }

    void OnGoldChanged(int gold)
    {
        if (_LastGold < 0)
        {
            GoldLabel.text = gold.ToString();
        }
        else
        {
            DOTween.To(value => { GoldLabel.text = ((int)value).ToString(); }, _LastGold, gold, 0.5f);
        }
        _LastGold = gold;
    }

    void OnDestroy()
    {
        Store.Manager.GoldChangedEvent -= OnGoldChanged;
    }
}
