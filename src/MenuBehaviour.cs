/*
 * Switches between menu screens that are children of this object and points the camera at the
 * active one, either by snapping or by easing over travelDuration seconds. Start picks the first
 * screen from the game manager's sub-scene target, and screens call ChangeMenuScreen to navigate.
 * A smooth change stores the start and target in StartCameraMovement. Update then advances
 * travelProgress from 0 to 1 and moves the camera each frame until EndCameraMovement clears the
 * flag.
 */
using UnityEngine;

public class MenuBehaviour : MonoBehaviour {
	
	public Camera mainCamera;
	public GameObject activeMenuScreen;
	
	public GameObject buttonPointer;
	
	bool moveCameraTowardsTarget;
	float oldCameraPositionX, oldCameraPositionY;
	float targetCameraPositionX, targetCameraPositionY;
	public float travelDuration = 1f;
	/// <summary>
	/// Fraction of the current camera move that is done: 0 at the start, clamped to 1 at the end.
	/// </summary>
	float travelProgress;
	
	// Use this for initialization
	void Start () {
		mainCamera = GameObject.FindWithTag("MainCamera").camera;
		
		//selects the menu screen to start with
		string subSceneTarget = GameManager.instance.UseSubSceneTarget();
		// An empty target means no screen was requested, so the main screen is used.
		if(subSceneTarget != string.Empty)
			activeMenuScreen = GameObject.Find (subSceneTarget);
		else
			activeMenuScreen = GameObject.Find ("Menu Screen Main");
		
		// Old and new screen are the same here, so this re-enables the starting screen and snaps
		// the camera onto it without a slide.
		ChangeMenuScreen(activeMenuScreen, false);
		
		
		
	}
	
	// Update is called once per frame
	void Update (){
		if(moveCameraTowardsTarget){
			float oldTravelProgress = travelProgress;
			travelProgress += Time.deltaTime / travelDuration;
			
			// Clamping before the step makes the last frame land exactly on the end of the curve.
			// This frame's step still runs after the flag is cleared.
			if(travelProgress >= 1){
				travelProgress = 1;
				EndCameraMovement();
			}
			
			// cos(π + πp) climbs from -1 at p = 0 to 1 at p = 1 and is slow at both ends; p = 0.5
			// gives 0. Only the difference between this frame's mapped value and last frame's is
			// added, so the camera moves by increments from wherever it currently is.
			float cameraPositionChangeX = GameManager.MapValueFromRangeToRange(Mathf.Cos(Mathf.PI + (travelProgress * Mathf.PI)), 0, targetCameraPositionX-oldCameraPositionX, -1, 1)
								- GameManager.MapValueFromRangeToRange(Mathf.Cos(Mathf.PI + (oldTravelProgress * Mathf.PI)), 0, targetCameraPositionX-oldCameraPositionX, -1, 1);
			float newPositionX = mainCamera.transform.position.x + cameraPositionChangeX;
			
			float cameraPositionChangeY = GameManager.MapValueFromRangeToRange(Mathf.Cos(Mathf.PI + (travelProgress * Mathf.PI)), 0, targetCameraPositionY-oldCameraPositionY, -1, 1)
								- GameManager.MapValueFromRangeToRange(Mathf.Cos(Mathf.PI + (oldTravelProgress * Mathf.PI)), 0, targetCameraPositionY-oldCameraPositionY, -1, 1);
			float newPositionY = mainCamera.transform.position.y + cameraPositionChangeY;
			
			
			
			mainCamera.transform.position = new Vector3(newPositionX, newPositionY, mainCamera.transform.position.z);
		}
	}
	
	public void ChangeMenuScreen(GameObject newMenuScreen, bool smoothTransition)
	{
		// The outgoing screen stops taking input but stays active, so it is still visible while
		// the camera slides away. Every other child is hidden.
		activeMenuScreen.GetComponent<MenuScreenBehaviour>().enabled = false;
		
		
		for(int i = 0; i < transform.childCount; i++)
		{
			GameObject child = transform.GetChild (i).gameObject;
			if(child != activeMenuScreen)
				child.SetActive(false);
		}
		
		activeMenuScreen = newMenuScreen;
		activeMenuScreen.SetActive(true);
		// Activating the screen and enabling its MenuScreenBehaviour triggers that component's
		// OnEnable, which sets up button selection on its next Update.
		activeMenuScreen.GetComponent<MenuScreenBehaviour>().enabled = true;
		
		if(smoothTransition)
			StartCameraMovement(activeMenuScreen.transform.position.x, activeMenuScreen.transform.position.y);
		else
			mainCamera.transform.position = new Vector3(activeMenuScreen.transform.position.x, activeMenuScreen.transform.position.y, mainCamera.transform.position.z);
	}
	
	
	
	void StartCameraMovement(float targetCameraPositionX, float targetCameraPositionY)
	{
		oldCameraPositionX = mainCamera.transform.position.x;
		oldCameraPositionY = mainCamera.transform.position.y;
		this.targetCameraPositionX = targetCameraPositionX;
		this.targetCameraPositionY = targetCameraPositionY;
		travelProgress = 0;
		
		moveCameraTowardsTarget= true;
	}
	
	void EndCameraMovement()
	{
		moveCameraTowardsTarget = false;
	}
}
