/*
 * Game-over dialog that shows the selected level number and grows in from zero scale over one
 * second. While it is open, both of the player's input controllers are off. Hide shrinks it away
 * and turns input back on once the animation ends, and the two buttons load the menu or play
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Solvirel.AU;

public class GameOverPopup : MonoBehaviour
{

    private MobileInputController MobileInputController;
    private FPSInputController FPSInputController;
    public Text LevelLabel;
    // Use this for initialization
    void Awake()
    {
        // Both controllers are looked up once on the object tagged Player, so Show and Hide rely
        // on that object being present when this popup wakes.
        MobileInputController = GameObject.FindGameObjectWithTag("Player").GetComponent<MobileInputController>();
        FPSInputController = GameObject.FindGameObjectWithTag("Player").GetComponent<FPSInputController>();
    }
    public void Show()
    {
        LevelLabel.text = GameController.Instance.SelectedLevelIndex.ToString();
        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;
        transform.DOScale(1, 1).SetEase(Ease.InOutQuad);
        MobileInputController.enabled = false;
        FPSInputController.enabled = false;
    }
    public void Hide()
    {
        transform.DOScale(0, 0.5f).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            gameObject.SetActive(false);
            MobileInputController.enabled = true;
            FPSInputController.enabled = true;
        });
    }
    public void OnClickedHome()
    {
        Application.LoadLevel(Scenes.MenuScene);
    }
    public void OnClickedReplay()
    {
        Application.LoadLevel(Scenes.PlayScene);
    }
}
