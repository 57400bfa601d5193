using UnityEngine;

/// <summary>
/// Popup shown at the start of a game. Its button hides it again.
/// </summary>
public class TutorialView : MonoBehaviour {

	public void Show() {
		gameObject.SetActive(true);
	}

	public void OnClickedClose() {
		gameObject.SetActive(false);
	}
}
