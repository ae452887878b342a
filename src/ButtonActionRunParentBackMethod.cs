/*
 * Button action that calls BackButtonAction on the MenuScreenIAPMainBehaviour of its parent
 * object.
 */
using UnityEngine;

public class ButtonActionRunParentBackMethod : MonoBehaviour, IButtonAction
{
    public string labelToBuy;

    public void Action()
    {
        transform.parent.GetComponent<MenuScreenIAPMainBehaviour>().BackButtonAction();
    }
}
