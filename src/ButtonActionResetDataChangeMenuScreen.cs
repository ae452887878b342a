/*
 * Resets the stored volumes, the first-play flag, the language choice and the progress keys of
 * four levels. It then saves and reloads GameManagerScene.
 */
using UnityEngine;

public class ButtonActionResetDataChangeMenuScreen : MonoBehaviour, IButtonAction
{
    public GameObject targetMenuScreen;
    public bool immediate;
    public bool goingBack;

    public void Action()
    {
        PlayerPrefs.SetFloat("MusicVolume", 1.0f);
        PlayerPrefs.SetFloat("SoundVolume", 1.0f);
        // The running music player is refreshed at once, because it reads the volume key only
        // through UpdateVolume.
        if(BackgroundMusicPlayer.instance != null)
            BackgroundMusicPlayer.instance.UpdateVolume();

        PlayerPrefs.SetInt("HasPlayedBefore", 0);
        // The key is deleted rather than set, so readers fall back to their own default language.
        PlayerPrefs.DeleteKey("LanguageCode");

        PlayerPrefs.SetInt("Level0.0Place0", 0);
        PlayerPrefs.SetInt("Level1.0Place0", 0);
        PlayerPrefs.SetInt("Level2.0Place0", 0);
        PlayerPrefs.SetInt("Level3.0Place0", 0);

        PlayerPrefs.SetInt("Level0.0Place0GroupFound", 0);
        PlayerPrefs.SetInt("Level1.0Place0GroupFound", 0);
        PlayerPrefs.SetInt("Level2.0Place0GroupFound", 0);
        PlayerPrefs.SetInt("Level3.0Place0GroupFound", 0);

        // The save happens before the scene load, so the reset values are written out before the
        // reload.
        PlayerPrefs.Save();

        GameManager.instance.LoadAnotherScene("GameManagerScene");
    }
}
