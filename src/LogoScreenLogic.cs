/*
 * Leaves the logo screen for "Menu1" after restTime seconds, or sooner on input, while the
 * coroutine keeps requesting the load every restTime seconds for as long as this object exists.
 */
using UnityEngine;
using System.Collections;

public class LogoScreenLogic : MonoBehaviour {

	bool anyKeyHasBeenPressed;

	public float restTime = 1.5f;

	// Use this for initialization
	void Start () {
		StartCoroutine("AutoAdvance");
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.anyKey && Input.touchCount == 0) {
			anyKeyHasBeenPressed = true;
		}

		// A key advances on release rather than press, so the screen waits until every key is up;
		// a left mouse button release advances directly.
		if ((anyKeyHasBeenPressed && Input.anyKey == false && Input.touchCount == 0) || Input.GetMouseButtonUp(0)) {
			GoToNextScene();
		}
	}

	IEnumerator AutoAdvance () {
		while (true) {
			yield return new WaitForSeconds(restTime);
			GoToNextScene();
		}
	}

	public void GoToNextScene() {
		GameManager.instance.LoadAnotherScene ("Menu1");
	}
}
