/*
 * Pause dialog that freezes game time by setting the time scale to zero while shown. It sets the
 * time scale back to one when it is hidden or when it leaves for another scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Solvirel.AU;

public class GamePausedPopup : MonoBehaviour
{

    private MobileInputController MobileInputController;

    void Awake()
    {
        MobileInputController = GameObject.FindGameObjectWithTag("Player").GetComponent<MobileInputController>();
    }
    public void Show()
    {
        Time.timeScale = 0;
        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;
        // SetUpdate(true) runs the tween on unscaled time; with the time scale at zero, a normal
        // tween would never advance.
        transform.DOScale(1, 1).SetEase(Ease.InOutQuad).SetUpdate(true);
        MobileInputController.enabled = false;
        AUManager.Manager.ShowMinXSeconds();
    }
    public void Hide()
    {
        transform.DOScale(0, 0.5f).SetEase(Ease.OutQuad).SetUpdate(true).OnComplete(() =>
        {
            // Time resumes only after the shrink finishes, so gameplay stays frozen during the
            // half-second close animation.
            Time.timeScale = 1;
            gameObject.SetActive(false);
            MobileInputController.enabled = true;
        });
    }
    public void OnClickedHome()
    {
        Time.timeScale = 1;
        Application.LoadLevel(Scenes.MenuScene);
    }
    public void OnClickedResume()
    {
        Hide();
    }
    public void OnClickedReplay()
    {
        Time.timeScale = 1;
        Application.LoadLevel(Scenes.PlayScene);
    }
}
