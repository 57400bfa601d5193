/*
 * Names of the scenes loaded through Application.LoadLevel.
 */
using UnityEngine;

public class Scenes {
	public const string PlayScene = "PlayScene";
	public const string MenuScene = "MenuScene";
	public const string LoadingScene = "LoadingScene";
}
