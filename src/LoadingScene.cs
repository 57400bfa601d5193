/*
 * Calls AUManager's ShowMinXSeconds on start, then loads the play scene after a two-second UniRx
 * timer.
 */
using UnityEngine;
using Solvirel.AU;
using DG.Tweening;
using UniRx;
using System;

public class LoadingScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
        AUManager.Manager.ShowMinXSeconds();
        Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(_ => Application.LoadLevel(Scenes.PlayScene));
    }
}
