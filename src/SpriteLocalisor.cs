/*
 * Whenever the object is enabled, sets its SpriteRenderer to the sprite for the current language
 * index; if there is no sprite for that index, the current sprite is kept.
 */
using UnityEngine;

public class SpriteLocalisor : MonoBehaviour {
	public Sprite[] localisedSprites;

	// Use this for initialization
	void Start () {
		
	}
	
	void OnEnable() {
		updateLocalisation();
	}
	
	public void updateLocalisation () {
		if (TranslationManager.GetLanguageCodeIndex() < localisedSprites.Length) {
			transform.GetComponent<SpriteRenderer>().sprite = localisedSprites[TranslationManager.GetLanguageCodeIndex()];
		}
	}
	
}
