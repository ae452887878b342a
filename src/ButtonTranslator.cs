/*
 * Sets the text of the child named "Button Text" each time the object is enabled. It picks the
 * string for the current language index and refreshes shadows if a ShadowTextBehaviour is present.
 * It then replaces the "XXX" placeholder with a saved PlayerPrefs int or a fixed inserted int.
 */
using UnityEngine;

public class ButtonTranslator : MonoBehaviour {
	public string playerPrefIntKey;
	public string[] translatedStrings;
	public int insertInt = -1;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnEnable() {
		updateTranslation();
	}

	public void updateTranslation () {
		// When the array has no entry for the current index, the existing text is kept and only
		// the placeholder steps below apply.
		if (TranslationManager.GetLanguageCodeIndex() < translatedStrings.Length) {
			transform.Find("Button Text").GetComponent<TextMesh>().text = translatedStrings[TranslationManager.GetLanguageCodeIndex()];
			if (transform.Find("Button Text").GetComponent<ShadowTextBehaviour>() != null) {
				transform.Find("Button Text").GetComponent<ShadowTextBehaviour>().UpdateShadows();
			}
		}
		if (playerPrefIntKey != null && playerPrefIntKey != string.Empty) {
			transform.Find("Button Text").GetComponent<TextMesh>().text = transform.Find("Button Text").GetComponent<TextMesh>().text.Replace ("XXX",PlayerPrefs.GetInt (playerPrefIntKey,0).ToString());
		}
		// This runs after the PlayerPrefs replacement, which has already replaced every "XXX", so
		// if both are set this finds nothing left to replace; -1 means no inserted value.
		if (insertInt != -1) {
			transform.Find("Button Text").GetComponent<TextMesh>().text = transform.Find("Button Text").GetComponent<TextMesh>().text.Replace ("XXX",insertInt.ToString());
		}

	}
}
