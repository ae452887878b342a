/*
 * Button action that asks the GameManager singleton to restart the scene.
 */
using UnityEngine;

public class ButtonActionRestartScene : MonoBehaviour, IButtonAction
{

    public void Action()
    {
        GameManager.instance.RestartScene();
    }
}
