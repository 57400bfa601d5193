/*
 * Gun carousel over the store's weapon list that wraps at both ends. It slides its transform 1000
 * units per gun to the left of its starting x. Every index change raises CurrentGunChangedEvent
 * with the newly selected gun.
 */
using UnityEngine;
using DG.Tweening;

public class SlideGuns : MonoBehaviour
{

    public delegate void OnCurrentGunChanged(GunInfor gun);
    public event OnCurrentGunChanged CurrentGunChangedEvent;

    private int _CurrentIndexGun = 0;
    public int CurrentIndexGun
    {
        get
        {
            return _CurrentIndexGun;
        }
        set
        {
            // Setting the index always raises the event, even when the value does not change.
            _CurrentIndexGun = value;
            var gun = Store.Manager.Weapons[_CurrentIndexGun];
            CurrentGunChangedEvent(gun);
        }
    }
    private float _OriginalX;

    // Use this for initialization
    void Start()
    {
        _OriginalX = transform.localPosition.x;
        CurrentIndexGun = 0;
    }

    public GunInfor GetCurrentGun()
    {
        return Store.Manager.Weapons[_CurrentIndexGun];
    }
    public void LastGun()
    {
        if (CurrentIndexGun > 0)
        {
            CurrentIndexGun -= 1;
        }
        else
        {
            CurrentIndexGun = Store.Manager.Weapons.Length - 1;
        }
        // Index 2 moves to the original x minus 2000 over one second.
        transform.DOLocalMoveX(_OriginalX - CurrentIndexGun * 1000, 1);
    }

    public void NextGun()
    {
        if (CurrentIndexGun < Store.Manager.Weapons.Length - 1)
        {
            CurrentIndexGun += 1;
        }
        else
        {
            CurrentIndexGun = 0;
        }
        transform.DOLocalMoveX(_OriginalX - CurrentIndexGun * 1000, 1);
    }
}
