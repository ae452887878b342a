/*
 * Writes one PlayerPrefs value under playerPrefsKey, can save, and then loads sceneTargetName
 * through the GameManager.
 */
using UnityEngine;

public class ButtonActionSetPlayerPrefChangeScene : MonoBehaviour, IButtonAction
{
    public string sceneTargetName;
    public bool savePlayerPref;
    public string playerPrefsKey;
    public string newString;
    public int newInt;
    public float newFloat;

    public void Action()
    {
        // The same priority applies as in the menu-screen variant: string, then a nonzero int,
        // then a nonzero float. Only the first of these is written.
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

        // Language changes refresh the dependent key codes before the save and the scene load.
        if (playerPrefsKey == "LanguageCode")
            CustomControlManager.UpdateCertainKeyCodesFromPlayerPrefs();

        if (savePlayerPref)
            PlayerPrefs.Save();

        GameManager.instance.LoadAnotherScene(sceneTargetName);
    }
}
