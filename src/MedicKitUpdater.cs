/*
 * Mirrors the store's medic kit count into a label. It fills the label once on start and then on
 * every change event until the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class MedicKitUpdater : MonoBehaviour
{

    public Text Label;
    // Use this for initialization
    void Start()
    {
        Store.Manager.MedicKitChangedEvent += OnMedicKitChanged;
        OnMedicKitChanged(Store.Manager.MedicKit);
    }

    void OnMedicKitChanged(int medicKit)
    {
        Label.text = medicKit.ToString();
    }


    void OnDestroy()
    {
        Store.Manager.MedicKitChangedEvent -= OnMedicKitChanged;
    }
}
