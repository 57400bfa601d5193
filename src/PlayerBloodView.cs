/*
 * Damage overlay whose opacity jumps when HP drops, rising higher at lower HP. It then fades by
 * 0.5 alpha per second until it reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerBloodView : MonoBehaviour
{
    private Image BloodImage;

    public float _Alpha = 0;
    private float Alpha
    {
        get
        {
            return _Alpha;
        }
        set
        {
            // Negative values are clamped to zero, which ends the per-frame fade in Update.
            if (_Alpha != value)
            {
                _Alpha = value < 0 ? 0 : value;
                Color color = BloodImage.color;
                color.a = _Alpha;
                BloodImage.color = color;
            }
        }
    }
    // Use this for initialization
    void Awake()
    {
        BloodImage = GetComponent<Image>();

        GameController.Instance.HPChangedEvent += onHpChanged;
    }
    void onHpChanged(float newValue, float oldValue)
    {
        // Reacts only to a loss or to HP reaching zero; healing leaves the overlay as it is.
        if (newValue == 0 || newValue < oldValue)
        {
            // Bands: above 70 gives 0.3, above 50 gives 0.4, above 30 gives 0.5, above 10 gives
            // 0.6 and anything lower gives 0.8; HP 45 gives 0.5.
            if (newValue > 70)
            {
                Alpha = 0.3f;
            }
            else if (newValue > 50)
            {
                Alpha = 0.4f;
            }
            else if (newValue > 30)
            {
                Alpha = 0.5f;
            }
            else if (newValue > 10)
            {
                Alpha = 0.6f;
            }
            else
            {
                Alpha = 0.8f;
            }
        }
    }

    void Update()
    {
        if (Alpha > 0)
        {
            Alpha -= Time.deltaTime * 0.5f;
        }
    }

    void OnDestroy()
    {
        GameController.Instance.HPChangedEvent -= onHpChanged;
    }
}
