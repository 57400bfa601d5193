/*
 * Kill and headshot counter display that updates its labels from game controller events and pulses
 * them. A positive headshot count also flashes the center icon, bumps the left icon and plays this
 * object's audio.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HeadShotView : MonoBehaviour
{

    public Image CenterIcon;
    public Image LeftIcon;
    public Text HeadShotCounter;
    public Text KillCounter;
    void Awake()
    {
        GameController.Instance.OnKilledCounterChangedEvent += OnKilledCounterChanged;
        GameController.Instance.OnHeadShotCounterChangedEvent += OnHeadShotCounterChanged;
    }
    void OnDestroy()
    {
        GameController.Instance.OnKilledCounterChangedEvent -= OnKilledCounterChanged;
        GameController.Instance.OnHeadShotCounterChangedEvent -= OnHeadShotCounterChanged;
    }

    void OnHeadShotCounterChanged(int headshotCounter)
    {
        // A zero or negative count, such as a reset, changes nothing on screen.
        if (headshotCounter > 0)
        {
            CenterIcon.DOFade(1, 0.3f);
            // Delayed by the fade-in's 0.3 seconds so the tweens run one after the other: the icon
            // becomes fully visible over 0.3 s and then fades out over 1.5 s.
            CenterIcon.DOFade(0, 1.5f).SetDelay(0.3f);

            LeftIcon.transform.DOScale(2, 0.3f);
            LeftIcon.transform.DOScale(1, 0.3f).SetDelay(0.3f);

            HeadShotCounter.text = headshotCounter.ToString();
            HeadShotCounter.transform.DOScale(1.3f, 0.3f);
            HeadShotCounter.transform.DOScale(1f, 0.3f).SetDelay(0.3f);

            audio.Play();
        }
    }
    void OnKilledCounterChanged(int killCounter)
    {
        KillCounter.text = killCounter.ToString();
        KillCounter.transform.DOScale(1.3f, 0.3f);
        KillCounter.transform.DOScale(1f, 0.3f).SetDelay(0.3f);
    }
}
