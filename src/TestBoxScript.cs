using UnityEngine;

public class TestBoxScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Recomputed every frame, so it follows changes to targetScale and screen size.
		transform.localScale = new Vector3 (0.1f,1,1);
		
		transform.position = new Vector3 (PlatformSettings.MapTargetPixPosXToScreenPosX(800),0,0);
	}
}
