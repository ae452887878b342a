/*
 * Button action that can save PlayerPrefs, can reset the current screen's selection, and then asks
 * the grandparent menu to switch to targetMenuScreen.
 */
using UnityEngine;

public class ButtonActionChangeMenuScreen : MonoBehaviour, IButtonAction
{
    public GameObject targetMenuScreen;
    public bool immediate;
    public bool goingBack;
    public bool savePlayerPrefsBefore;

    public void Action()
    {
        if (savePlayerPrefsBefore)
            PlayerPrefs.Save();

        if (goingBack)
            gameObject.transform.parent.gameObject.GetComponent<MenuScreenBehaviour>().selectedButton = 0;
        
        // The hierarchy runs button, then screen, then menu. The immediate flag is passed negated
        // as the second argument.
        gameObject.transform.parent.transform.parent.gameObject.GetComponent<MenuBehaviour>().ChangeMenuScreen(targetMenuScreen, !immediate);
    }
}
