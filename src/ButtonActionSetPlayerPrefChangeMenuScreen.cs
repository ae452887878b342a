/*
 * Writes one PlayerPrefs value under playerPrefsKey, refreshes key codes after a language change,
 * and can save. When targetMenuScreen is set, it then asks the grandparent menu to switch to that
 * screen.
 */
using UnityEngine;

public class ButtonActionSetPlayerPrefChangeMenuScreen : MonoBehaviour, IButtonAction
{
    public GameObject targetMenuScreen;
    public bool goingBack;
    public bool savePlayerPref;
    public string playerPrefsKey;
    public string newString;
    public int newInt;
    public float newFloat;

    public void Action()
    {
        // Only one value is written, tried in order: string, then int, then float. A non-null
        // newString wins even when empty. An int or float of 0 counts as unset, so 0 can never be
        // written.
        if (newString != null)
        {
            PlayerPrefs.SetString(playerPrefsKey, newString);
        }
        else if (newInt != 0)
        {
            PlayerPrefs.SetInt(playerPrefsKey, newInt);
        }
        else if (newFloat != 0)
        {
            PlayerPrefs.SetFloat(playerPrefsKey, newFloat);
        }

        // The refresh runs after the new language is stored, so CustomControlManager reads the new
        // value.
        if (playerPrefsKey == "LanguageCode")
            CustomControlManager.UpdateCertainKeyCodesFromPlayerPrefs();
            
        if (savePlayerPref)
            PlayerPrefs.Save();

        // Without a target screen, the action only updates preferences and the menu stays where it
        // is.
        if (targetMenuScreen != null)
        {
            if (goingBack)
                gameObject.transform.parent.gameObject.GetComponent<MenuScreenBehaviour>().selectedButton = 0;

            // Unlike the plain menu-screen change action, this always passes true as the second
            // argument.
            gameObject.transform.parent.transform.parent.gameObject.GetComponent<MenuBehaviour>().ChangeMenuScreen(targetMenuScreen, true);
        }
    }
}
