/*
 * One level tile in the level picker that shows its lock, stars and number from its Level data.
 * Clicking an unlocked tile starts a looping pulse and reports the tile's index to the picker's
 * listener. Only one tile pulses at a time, because every pulse shares one tween id that is killed
 * before a new pulse starts.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelItem : MonoBehaviour
{

    public int MapIndex;
    public int LevelIndex;
    public Level Level;

    public Image Backgound;
    public Image Star1;
    public Image Star2;
    public Image Star3;
    public Image Lock;
    public Text Number;

    private LevelPicker.OnSelectedLevelItem OnSelectedLevelItem;

    // Use this for initialization
    void Start()
    {
        OnIsLockedChanged();
        OnStarCounterChanged();
        Number.text = LevelIndex.ToString();
    }

    void OnDestroy()
    {
        // Kills this tile's tweens, completing them, so no tween keeps driving a destroyed
        // transform.
        transform.DOKill(true);
    }

    public void SetOnSelectLevelListener(LevelPicker.OnSelectedLevelItem listener)
    {
        OnSelectedLevelItem = listener;
    }

    void OnIsLockedChanged()
    {
        if (Lock != null)
        {
            Lock.gameObject.SetActive(!Level.IsUnlocked);
            // Locked tiles get a grey background, unlocked ones white.
            Backgound.color = Level.IsUnlocked ? new Color32(0xff, 0xff, 0xff, 255) : new Color32(87, 87, 87, 255);
        }
    }

    void OnStarCounterChanged()
    {
        if (Star1 != null && Star2 != null && Star3 != null)
        {
            // Stars show only on unlocked levels; a level with Stars equal to 2 shows Star1 and
            // Star2.
            Star1.gameObject.SetActive(Level.IsUnlocked && Level.Stars > 0);
            Star2.gameObject.SetActive(Level.IsUnlocked && Level.Stars > 1);
            Star3.gameObject.SetActive(Level.IsUnlocked && Level.Stars > 2);
        }
    }

    public void OnClicked()
    {
        if (Level.IsUnlocked && OnSelectedLevelItem != null && gameObject != null)
        {
            DOTween.Kill("selectedItemAnim", false);
            transform.localScale = Vector3.one;
            transform.DOScale(1.2f, 0.5f).
                SetLoops(-1, LoopType.Yoyo).
                SetEase(Ease.InOutQuad).
                SetId("selectedItemAnim").
                OnKill(() =>
                {
                    // Resets the scale when the pulse is killed, so the previously selected tile
                    // returns to normal size once another tile is clicked.
                    if (gameObject != null)
                        transform.localScale = Vector3.one;
                }).Play();
            OnSelectedLevelItem(LevelIndex);
        }
    }
}
