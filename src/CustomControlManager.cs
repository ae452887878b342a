/*
 * Maps logical button names to two key codes each, held in static dictionaries shared by all
 * callers: a joystick button in the primary table and a keyboard key in the secondary one. Start
 * fills the defaults for "Confirm Button" and "Back Button" and then adjusts the joystick pair by
 * language. The query methods report a button as down, up or held when either of its two keys is.
 */
using UnityEngine;
using System.Collections.Generic;


public class CustomControlManager : MonoBehaviour {

	/// <summary>
	/// These are static, so every instance and scene reads the same bindings; a name has an entry
	/// only after Start or one of the Update methods has set it.
	/// </summary>
	public static Dictionary<string, KeyCode> keyCodesPrimary = new Dictionary<string,KeyCode>();
	public static Dictionary<string, KeyCode> keyCodesSecondary = new Dictionary<string,KeyCode>();
	
	
	// Use this for initialization
	void Start () {
		keyCodesPrimary["Confirm Button"] = KeyCode.JoystickButton0;
		keyCodesSecondary["Confirm Button"] = KeyCode.Return;

		keyCodesPrimary["Back Button"] = KeyCode.JoystickButton1;
		keyCodesSecondary["Back Button"] = KeyCode.Backspace;

		UpdateCertainKeyCodesFromPlayerPrefs();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public static void UpdateKeyCodePrimary(string keyName, KeyCode primaryKeyCode)
	{
		keyCodesPrimary[keyName] = primaryKeyCode;
	}

	public static void UpdateKeyCodeSecondary(string keyName, KeyCode secondaryKeyCode)
	{
		keyCodesSecondary[keyName] = secondaryKeyCode;
	}

	public static void UpdateCertainKeyCodesFromPlayerPrefs()
	{
		// For "jp" the confirm and back joystick buttons are swapped, so button 1 confirms and
		// button 0 goes back; any code other than "jp" or "en" leaves the current primary bindings
		// untouched.
		if (TranslationManager.GetLanguageCode() == "jp") {
			keyCodesPrimary["Confirm Button"] = KeyCode.JoystickButton1;
			keyCodesPrimary["Back Button"] = KeyCode.JoystickButton0;
		}
		else if (TranslationManager.GetLanguageCode() == "en") {
			keyCodesPrimary["Confirm Button"] = KeyCode.JoystickButton0;
			keyCodesPrimary["Back Button"] = KeyCode.JoystickButton1;
		}


	}

	
	public static bool GetButtonDown(string keyName)
	{
		// The dictionary indexer throws KeyNotFoundException if keyName is missing, so both tables
		// need an entry for every name that is queried.
		return Input.GetKeyDown(keyCodesPrimary[keyName]) || Input.GetKeyDown(keyCodesSecondary[keyName]);
	}
	
	public static bool GetButtonUp(string keyName)
	{
		return Input.GetKeyUp(keyCodesPrimary[keyName]) || Input.GetKeyUp(keyCodesSecondary[keyName]);
	}
	
	public static bool GetButton(string keyName)
	{
		return Input.GetKey(keyCodesPrimary[keyName]) || Input.GetKey(keyCodesSecondary[keyName]);
	}
	
}
