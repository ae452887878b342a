/*
 * Button action that enables the TabletGrabberLogic component on the assigned tabletGrabber
 * object.
 */
using UnityEngine;

public class ButtonActionGoToRescue : MonoBehaviour, IButtonAction
{
    public GameObject tabletGrabber;

    public void Action()
    {
        tabletGrabber.GetComponent<TabletGrabberLogic>().enabled = true;
    }
}
