/*
 * Reads the language from the "LanguageCode" PlayerPrefs string and maps it to the index the
 * translator components use for their arrays. "en" is 0 and "jp" is 1, while any other code logs a
 * warning and returns -1.
 */
using UnityEngine;

public class TranslationManager : MonoBehaviour {

	/// <summary>
	/// Used when no language has been saved, so a fresh install reads as English, index 0.
	/// </summary>
	private static string defaultLanguageCode = "en";

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public static int GetLanguageCodeIndexFromLanguageCode(string languageCode) {
		if (languageCode == "en") {
			return 0;
		}
		else if (languageCode =="jp") {
			return 1;
		}
		else {
			Debug.LogWarning ("Invalid languageCode");
			return -1;
		}
	}

	/// <summary>
	/// Applies the same mapping as GetLanguageCodeIndexFromLanguageCode to the saved code.
	/// </summary>
	public static int GetLanguageCodeIndex () {
		string languageCode = PlayerPrefs.GetString ("LanguageCode",defaultLanguageCode);
		if (languageCode == "en") {
			return 0;
		}
		else if (languageCode =="jp") {
			return 1;
		}
		else {
			Debug.LogWarning ("Invalid languageCode");
			return -1;
		}
	}

	public static string GetLanguageCode () {
		return PlayerPrefs.GetString ("LanguageCode",defaultLanguageCode);
	}
}
