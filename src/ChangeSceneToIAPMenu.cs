/*
 * Redirects this object's scene-change button to IAPMenu with no sub-scene while the level 3
 * unlock preference is zero or unset.
 */
using UnityEngine;

public class ChangeSceneToIAPMenu : MonoBehaviour {

	void Start () {
		if (PlayerPrefs.GetInt("IsLevel3Unlocked", 0) == 0) {
			this.GetComponent<ButtonActionChangeScene>().sceneTargetName = "IAPMenu";
			this.GetComponent<ButtonActionChangeScene>().subSceneTarget = string.Empty;
		}
	}
}
