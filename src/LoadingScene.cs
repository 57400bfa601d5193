using UnityEngine;
using Solvirel.AU;
using DG.Tweening;
using UniRx;

public class LoadingScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Called once when the loading scene starts.
        AUManager.Manager.ShowMinXSeconds();
    }
}
