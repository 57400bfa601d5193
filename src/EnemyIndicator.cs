using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marker over an enemy, shown while EnemyView finds the enemy near the crosshair.
/// </summary>
public class EnemyIndicator : MonoBehaviour {

	public Image Marker;

	public bool Visible {
		get {
			return Marker.gameObject.activeSelf;
		}
	}

	public void OnEnterTarget() {
		Marker.gameObject.SetActive(true);
	}

	public void OnLeftTarget() {
		Marker.gameObject.SetActive(false);
	}
}
