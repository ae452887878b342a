/*
 * On every enable, sets this object's TextMesh to the current language's string and refreshes
 * shadows if a ShadowTextBehaviour is attached. It then replaces "XXX" with a saved int or with
 * insertInt. The saved int can optionally be shown one higher, for values stored from zero.
 */
using UnityEngine;

public class TextMeshTranslator : MonoBehaviour {
	public string playerPrefIntKey;
	public bool zeroBasedPlayerPrefToOneBased;
	public string[] translatedStrings;
	public int insertInt = -1;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnEnable() {
		updateTranslation();
	}

	public void updateTranslation () {
		if (TranslationManager.GetLanguageCodeIndex() < translatedStrings.Length) {
			GetComponent<TextMesh>().text = translatedStrings[TranslationManager.GetLanguageCodeIndex()];
			if (GetComponent<ShadowTextBehaviour>() != null) {
				GetComponent<ShadowTextBehaviour>().UpdateShadows();
			}
		}

		if (playerPrefIntKey != null && playerPrefIntKey != string.Empty) {
			if (zeroBasedPlayerPrefToOneBased) {
				// Adds 1 so a stored zero-based value reads from 1; for example, a saved 2 shows
				// as 3, and a missing key (default 0) shows as 1.
				GetComponent<TextMesh>().text = GetComponent<TextMesh>().text.Replace ("XXX",(PlayerPrefs.GetInt (playerPrefIntKey,0)+1).ToString());
			}
			else {
				GetComponent<TextMesh>().text = GetComponent<TextMesh>().text.Replace ("XXX",PlayerPrefs.GetInt (playerPrefIntKey,0).ToString());
			}
		}

		if (insertInt != -1) {
			GetComponent<TextMesh>().text = GetComponent<TextMesh>().text.Replace ("XXX",insertInt.ToString());
		}
	}
}
