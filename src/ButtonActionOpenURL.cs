/*
 * Opens a localised URL when pressed, and fills an "XXX" placeholder in the URLs with a number
 * each time the object is enabled. Action picks the entry at the current language index. It falls
 * back to entry 0 when that index is past the array or its entry is null or empty.
 */
using UnityEngine;

public class ButtonActionOpenURL : MonoBehaviour, IButtonAction
{

    public string[] localisedURLs;
    public string playerPrefIntKey;
    public int insertInt = -1;
    private string[] urlTemplates;

    public void Action()
    {
        if (TranslationManager.GetLanguageCodeIndex() < localisedURLs.Length && localisedURLs[TranslationManager.GetLanguageCodeIndex()] != null && localisedURLs[TranslationManager.GetLanguageCodeIndex()] != string.Empty)
        {
            Application.OpenURL(localisedURLs[TranslationManager.GetLanguageCodeIndex()]);
        }
        else
        {
            Application.OpenURL(localisedURLs[0]);
        }
    }

    void OnEnable()
    {
        insertNumbers();
    }

    /// <summary>
    /// Replaces the "XXX" placeholder in every URL, each time in the URLs as first set, so a number
    /// that changed since the last call is inserted too.
    /// </summary>
    public void insertNumbers()
    {
        // urlTemplates keeps the array as first assigned. Clone gives localisedURLs its own copy,
        // so the replacements below never write into the templates.
        if (urlTemplates == null)
            urlTemplates = localisedURLs;
        localisedURLs = (string[])urlTemplates.Clone();

        // A null or empty key skips the PlayerPrefs pass. A stored key with no value inserts 0.
        if (playerPrefIntKey != null && playerPrefIntKey != string.Empty)
        {
            for (int i = 0; i < localisedURLs.Length; i++)
            {
                localisedURLs[i] = localisedURLs[i].Replace("XXX", PlayerPrefs.GetInt(playerPrefIntKey, 0).ToString());
            }
        }

        // -1 turns this pass off. It runs after the PlayerPrefs pass, so when both are set the
        // stored number wins. For example, with a stored 7 and insertInt 3, "a/XXX" becomes "a/7",
        // leaving no "XXX" for the 3.
        if (insertInt != -1)
        {
            for (int i = 0; i < localisedURLs.Length; i++)
            {
                localisedURLs[i] = localisedURLs[i].Replace("XXX", insertInt.ToString());
            }
        }
    }
}
