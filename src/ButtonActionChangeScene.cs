/*
 * Button action that loads sceneTargetName through the GameManager singleton, first passing along
 * a sub-scene target when one is set.
 */
using UnityEngine;

public class ButtonActionChangeScene : MonoBehaviour, IButtonAction
{
    public string sceneTargetName;
    public string subSceneTarget;

    public void Action()
    {
        // The sub-scene target is set before the load is requested, so it is in place when the
        // scene change starts.
        if(subSceneTarget != null)
            GameManager.instance.SetSubSceneTarget(subSceneTarget);

        GameManager.instance.LoadAnotherScene(sceneTargetName);
    }
}
