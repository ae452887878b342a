/*
 * On every enable, fills this object's GUIText with the string for the current language index and
 * refreshes a ShadowGUITextBehaviour if one is attached. It then replaces "XXX" with a PlayerPrefs
 * int (default 0) or with insertInt.
 */
using UnityEngine;

public class GUITextTranslator : MonoBehaviour {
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
			if (TranslationManager.GetLanguageCodeIndex() < translatedStrings.Length) {
				GetComponent<GUIText>().text = translatedStrings[TranslationManager.GetLanguageCodeIndex()];
				if (GetComponent<ShadowGUITextBehaviour>() != null) {
					GetComponent<ShadowGUITextBehaviour>().UpdateShadows();
				}
			}
			if (playerPrefIntKey != null && playerPrefIntKey != string.Empty) {
				GetComponent<GUIText>().text = GetComponent<GUIText>().text.Replace ("XXX",PlayerPrefs.GetInt (playerPrefIntKey,0).ToString());
			}
			// The value -1 marks insertInt as unset, so a real -1 can never be inserted.
			if (insertInt != -1) {
				GetComponent<GUIText>().text = GetComponent<GUIText>().text.Replace ("XXX",insertInt.ToString());
			}
		}
}
