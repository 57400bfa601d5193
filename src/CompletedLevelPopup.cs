/*
 * Shows the end-of-level results popup. Show copies statistics and awards from
 * GameController.Instance into the labels, lights one star per earned star, scales the popup in
 * and turns off the player's input controllers. Hide scales the popup out and turns the
 * controllers back on. The buttons load the menu scene or the play scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CompletedLevelPopup : MonoBehaviour {

	public Text LevelLabel;
	public Text KilledCounter;
	public Text HeadshotCounter;
	public Text Accuracy;
	public Text LeftTime;
	public Text LevelStarsAward;
	public Text KilledAward;
	public Text HeadShotAward;
	public Text LeftTimeAward;
	public Text AccuracyAward;
	public Text TotalAward;
    public Image Star1, Star2, Star3;
    
    private MobileInputController MobileInputController;
    private FPSInputController FPSInputController;
    
    /// <summary>
    /// Both controllers must be on the object tagged Player, and they are cached here so Show and
    /// Hide can toggle them.
    /// </summary>
    void Awake()
    {
        this.MobileInputController = GameObject.FindGameObjectWithTag("Player").GetComponent<MobileInputController>();
        this.FPSInputController = GameObject.FindGameObjectWithTag("Player").GetComponent<FPSInputController>();
    }

	public void Show() {
		LevelLabel.text = GameController.Instance.SelectedLevelIndex.ToString();
		KilledCounter.text = GameController.Instance.KilledCounter.ToString();
		HeadshotCounter.text = GameController.Instance.HeadShotCounter.ToString();
		LeftTime.text = GameController.Instance.LeftTime.ToString() + "s";
		// "N0" rounds to a whole number with group separators, so 87.6 shows as "88%".
		Accuracy.text = GameController.Instance.Accuracy.ToString("N0") + "%";
		
		LevelStarsAward.text = GameController.Instance.LevelStarsAward.ToString("N0");
		KilledAward.text = GameController.Instance.KilledAward.ToString("N0");
		HeadShotAward.text = GameController.Instance.HeadShotAward.ToString("N0");
		LeftTimeAward.text = GameController.Instance.LeftTimeAward.ToString("N0");
		AccuracyAward.text = GameController.Instance.AccuracyAward.ToString("N0");
		
		TotalAward.text = GameController.Instance.TotalAward.ToString("N0");
        
        // Stars counts from zero, so 2 stars shows Star1 and Star2 only.
        Star1.gameObject.SetActive(GameController.Instance.Stars > 0);
		Star2.gameObject.SetActive(GameController.Instance.Stars > 1);
		Star3.gameObject.SetActive(GameController.Instance.Stars > 2);
		
		gameObject.SetActive(true);
		// Starting from zero scale makes the one-second tween grow the popup from nothing.
		transform.localScale = Vector3.zero;
		transform.DOScale(1, 1f).SetEase(Ease.InOutQuad);
        
        MobileInputController.enabled = false;
        FPSInputController.enabled = false;
	}
	
	public void Hide() {
		// Input comes back only after the shrink finishes, inside OnComplete, so the player cannot
		// move during the closing animation.
		transform.DOScale(0, 0.5f).SetEase(Ease.OutQuad).OnComplete(delegate() {
			gameObject.SetActive(false);
            
            MobileInputController.enabled = true;
            FPSInputController.enabled = true;
		});
	}
	
	// Button events
	public void OnClickedHome() {
		Application.LoadLevel(Scenes.MenuScene);
	}
	
	public void OnClickedReplay() {
		Application.LoadLevel(Scenes.PlayScene);
	}
	
	public void OnClickedNextLevel() {
		GameController.Instance.GoNextLevel();
		Application.LoadLevel(Scenes.PlayScene);
	}
}
