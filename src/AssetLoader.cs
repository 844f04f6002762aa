using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a game's scene next to the running one and hands its game object to the listeners.
/// The game scenes are part of the build here, so the bundle name only names the game.
/// </summary>
public class AssetLoader : MonoBehaviour {
	private static AssetLoader assetLoader;
	public static AssetLoader Instance {
		get {
			if (assetLoader == null) {
				assetLoader = FindObjectOfType<AssetLoader>();
			}
			return assetLoader;
		}
	}

	public event Action<GameObject> onDownloadSuccess;

	public IEnumerator DownloadAsset(string bundle, string scene) {
		Debug.Log("DownloadAsset " + bundle + ": " + scene);
		yield return SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);
		GameObject game = null;
		foreach (GameObject root in SceneManager.GetSceneByName(scene).GetRootGameObjects()) {
			MonoBehaviour g = root.GetComponentInChildren<Game>(true);
			if (g == null) g = root.GetComponentInChildren<GameDC>(true);
			if (g != null) { game = g.gameObject; break; }
		}
		if (game == null) {
			Debug.Log("DownloadAsset: no game in scene " + scene);
		} else if (onDownloadSuccess != null) {
			onDownloadSuccess(game);
		}
	}
}
