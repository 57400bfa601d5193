/*
 * Level selection screen for one map at a time. UpdateCurrentMap shrinks and destroys the old
 * tiles, builds one tile per level of the current map and remembers the highest-numbered unlocked
 * level. It then scrolls toward that level after 0.5 s and clicks it after 1 s, which shows its
 * stats and pulse. Tile clicks update CurrentLevelIndex and the stats panel. Map indices run from
 * 1 to MapInfor.Length and wrap around in both directions.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;
using DG.Tweening;

public class LevelPicker : MonoBehaviour
{
    public delegate void OnSelectedLevelItem(int levelIndex);

    private int CurrentMapIndex;
    private int CurrentLevelIndex;
    /// <summary>
    /// Looked up again on every access, so it always follows CurrentMapIndex.
    /// </summary>
    private MapInfor CurrentMap { get { return MapInfor.GetMap(CurrentMapIndex); } }

    public MenuNavigator MenuNavigator;

    public Text MapName;
    public Image MapPrevious;
    public Sprite[] MapPreviousImages;

    public GridLayoutGroup Grid;
    public ScrollRect ScrollRect;
    public GameObject LevelItemPrefab;

    public Text LevelNameLabel;
    public Text KilledLabel;
    public Text HeadshotLabel;
    public Text BestAccuracyLabel;
    public Text BestTimeCompleteLabel;
    public Text ScoreLabel;
    public Image Star1;
    public Image Star2;
    public Image Star3;
    public Sprite DarkStar;
    public Sprite LightStar;

    /// <summary>
    /// Pending UniRx timers, kept so that a map switch or destruction can dispose them before they
    /// act on stale tiles.
    /// </summary>
    private IDisposable SelectedLevelTimer;
    private IDisposable ScrollToLastTimer;
    // Use this for initialization
    void Start()
    {
        CurrentMapIndex = GameController.Instance.SelectedMapIndex;
        UpdateCurrentMap();
    }

    void OnDestroy()
    {
        if (SelectedLevelTimer != null)
        {
            SelectedLevelTimer.Dispose();
        }
        if (ScrollToLastTimer != null)
        {
            ScrollToLastTimer.Dispose();
        }
    }
    void OnUpdateCurrentLevel(int mapIndex, int levelIndex)
    {
        Level currentLevel = Level.Load(mapIndex, levelIndex);
        LevelNameLabel.text = "Level " + currentLevel.LevelIndex;
        HeadshotLabel.text = currentLevel.HeadShotCounter.ToString();
        KilledLabel.text = currentLevel.KilledCounter.ToString();
        // n0 rounds the accuracy to a whole number, so 87.6 shows as 88 %.
        BestAccuracyLabel.text = currentLevel.Accuracy.ToString("n0") + " %";
        BestTimeCompleteLabel.text = currentLevel.TimeComplete.ToString() + "s";
        ScoreLabel.text = currentLevel.Award.ToString();
        // Star k is lit only when Stars is at least k; with 2 stars, the first two are lit.
        Star1.sprite = currentLevel.Stars <= 0 ? DarkStar : LightStar;
        Star2.sprite = currentLevel.Stars <= 1 ? DarkStar : LightStar;
        Star3.sprite = currentLevel.Stars <= 2 ? DarkStar : LightStar;
    }
    void UpdateCurrentMap()
    {
        MapName.text = CurrentMap.Name;
        // The preview array is zero-based while map indices start at 1.
        MapPrevious.sprite = MapPreviousImages[CurrentMapIndex - 1];

        foreach (Transform child in Grid.transform)
        {
            child.DOScale(0f, 0.5f);
            // Old tiles are destroyed after their 0.5 s shrink, and new tiles wait 0.6 s before
            // growing, so the two sets do not overlap on screen.
            Destroy(child.gameObject, 0.5f);
        }

        LevelItem selectedItem = null;
        for (int i = 1; i <= CurrentMap.LevelCount; i++)
        {
            GameObject levelItemO = Instantiate(LevelItemPrefab) as GameObject;
            levelItemO.transform.SetParent(Grid.gameObject.transform, false);
            levelItemO.transform.localScale = Vector3.zero;
            levelItemO.transform.DOScale(Vector3.one, 0.5f).SetDelay(0.6f);
            LevelItem levelItem = levelItemO.GetComponent<LevelItem>();

            levelItem.MapIndex = CurrentMapIndex;
            levelItem.LevelIndex = i;
            levelItem.Level = Level.Load(CurrentMapIndex, i);

            // Levels are visited in order, so the last unlocked one overwrites earlier picks and
            // becomes the default selection.
            if (levelItem.Level.IsUnlocked)
            {
                selectedItem = levelItem;
                CurrentLevelIndex = i;
            }

            levelItem.SetOnSelectLevelListener((int selectedLevelIndex) =>
            {
                CurrentLevelIndex = selectedLevelIndex;
                OnUpdateCurrentLevel(CurrentMapIndex, CurrentLevelIndex);
            });
        }
        // Disposing the previous timer keeps a quick map switch from clicking a tile from the
        // earlier build.
        if (SelectedLevelTimer != null)
        {
            SelectedLevelTimer.Dispose();
        }
        SelectedLevelTimer = Observable.Timer(TimeSpan.FromSeconds(1))
            .Subscribe(_ =>
            {
                selectedItem.OnClicked();
            });

        if (ScrollToLastTimer != null)
        {
            ScrollToLastTimer.Dispose();
        }
        ScrollToLastTimer = Observable.Timer(TimeSpan.FromSeconds(0.5))
            .Subscribe(_ =>
            {
                // The vertical position is the share of levels after the chosen one. For 20 levels
                // with level 10 chosen, it is (20-10)/20 = 0.5. Levels 1 to 6 give 20/20 = 1, the
                // top.
                ScrollRect.normalizedPosition = new Vector3(1, (float)(CurrentMap.LevelCount - (CurrentLevelIndex > 6 ? CurrentLevelIndex : 0)) / CurrentMap.LevelCount, 0);
            });
    }

    public void OnClickNextMap()
    {
        NextMap();
        UpdateCurrentMap();
    }
    public void OnClickLastMap()
    {
        LastMap();
        UpdateCurrentMap();
    }
    public void OnClickPlay()
    {
        GameController.Instance.PickLevel(CurrentMapIndex, CurrentLevelIndex);
        MenuNavigator.GoShop();
    }
    public void NextMap()
    {
        // Moving past the last map wraps to map 1.
        if (CurrentMapIndex < MapInfor.Length)
        {
            CurrentMapIndex++;
        }
        else
        {
            CurrentMapIndex = 1;
        }
    }
    public void LastMap()
    {
        // Moving back from map 1 wraps to the last map.
        if (CurrentMapIndex > 1)
        {
            CurrentMapIndex--;
        }
        else
        {
            CurrentMapIndex = MapInfor.Length;
        }
    }
}
