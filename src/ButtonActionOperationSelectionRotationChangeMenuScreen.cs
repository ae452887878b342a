/*
 * Same flow as the plain menu-screen change action. It first sets rotateIn on the target's
 * MenuScreenOperationSelectionBehaviour, then asks the grandparent MenuBehaviour to switch to that
 * screen.
 */
using UnityEngine;

public class ButtonActionOperationSelectionRotationChangeMenuScreen : MonoBehaviour, IButtonAction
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

        // The flag is set before ChangeMenuScreen, so it is already in place when the switch
        // begins.
        targetMenuScreen.GetComponent<MenuScreenOperationSelectionBehaviour>().rotateIn = true;

        gameObject.transform.parent.transform.parent.gameObject.GetComponent<MenuBehaviour>().ChangeMenuScreen(targetMenuScreen, !immediate);
    }
}
