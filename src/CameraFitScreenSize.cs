/*
 * Sizes the camera's vertical field of view so that FrustmHeight units fit exactly at Distance.
 */
using UnityEngine;

public class CameraFitScreenSize : MonoBehaviour {
	private Camera _camera;
	[Header("Khoảng cách từ camera đến UI")]
	public float Distance = 500;
	[Header("Chiều cao của screen, được setup trong canvas")]
	public float FrustmHeight = 756;
	
	void Awake() {
		_camera = GetComponent<Camera>();
	}

	// Use this for initialization
	void Start () {
		// With 756 and 500 this is 2 * atan(0.756), about 74.2 degrees.
		_camera.fieldOfView = 2.0f * Mathf.Atan( FrustmHeight*0.5f / Distance) * Mathf.Rad2Deg;
	}
}
