/*
 * On start, shows the language selection screen if no language code is stored, and otherwise moves
 * on to the logo scene. The back button runs the selected button's action.
 */
using UnityEngine;

public class MenuScreenInternationalBehaviour : MonoBehaviour {

	public GameObject menuScreenLanguageSelection;

	// Use this for initialization
	void Start () {
		// "NULL" is the default that marks a missing LanguageCode preference.
		if(PlayerPrefs.GetString("LanguageCode", "NULL") == "NULL"){
			if(menuScreenLanguageSelection != null){
				transform.parent.GetComponent<MenuBehaviour>().ChangeMenuScreen (menuScreenLanguageSelection, false);
			}
		}else{
			GameManager.instance.LoadAnotherScene("WeltatixLogo");
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(CustomControlManager.GetButtonDown ("Back Button"))
			GetComponent<MenuScreenBehaviour>().GetSelectedButton().GetComponent<ButtonBehaviour>().Action();
	}
}
