/*
 * Starts loading the "ore" scene asynchronously as soon as the title object starts; the new scene
 * replaces the title once loaded.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TitleCtrl : MonoBehaviour {
	public Text loading;
	// Use this for initialization
	void Start () {
		StartCoroutine(Load());
	}

	private IEnumerator Load() {
		AsyncOperation async = SceneManager.LoadSceneAsync("ore");

		yield return async;
	}
}
