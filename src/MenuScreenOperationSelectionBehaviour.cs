/*
 * Animates an operation-selection menu screen. When enabled it plays its music and sound, and with
 * rotateIn it swings out around a pivot and is pushed 50 units aside. Once the camera is more than
 * 9 units above it, the object returns and rotates back in, then snaps to its saved pose. While
 * idle, with doBob it drifts slightly. Back loads the "Menu1" scene, and a held button combination
 * sets the level 3 unlock.
 */
using UnityEngine;

public class MenuScreenOperationSelectionBehaviour : MonoBehaviour {
	
	bool justEnabled = false;

	//reference this object
	public Transform rotateAroundThisPoint;
	
	Vector3 oldPosition;
	Quaternion oldRotation;
	public bool rotateIn;
	
	bool rotatingIn;
	
	public bool doBob;
	
	public string musicName;
	
	
	void OnEnable() {
		justEnabled = true;
	}
	
	// Use this for initialization
	void Start () 
	{
		// Resting pose that the rotate-in snaps back to when it completes.
		oldPosition = transform.position;
		oldRotation = transform.rotation;
		
		
		rotateAroundThisPoint = GameObject.Find("Rotate Around This Point").transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(justEnabled){
			justEnabled = false;
			playSounds ();
			if(rotateIn){
				// 0.5 × 170 = 85 degrees around the pivot, and 0.05 × 1000 = 50 units to the
				// right.
				AddRotationValue (.5f);
				transform.position += Vector3.right * .05f * 1000;
			}
		}
		
		//CHECK IF ROTATION SHOULD BEGIN
		if(Camera.main.transform.position.y > transform.position.y + 9){
			if(rotateIn)
				transform.position += Vector3.left * .05f * 1000;
			rotateIn = false;
			rotatingIn = true;
			
		}
		
		
		//PERFORM ROTATION
		if(rotatingIn){
			// While z is in (0, 180] it turns back at (z + 9) × 2 degrees per second, slowing near
			// 0. Past 0, z wraps above 180 and the pose is restored.
			if(transform.rotation.eulerAngles.z > 0 && transform.rotation.eulerAngles.z <= 180)
				transform.RotateAround(rotateAroundThisPoint.position, Vector3.forward, -(transform.rotation.eulerAngles.z + 9) * 2 * Time.deltaTime);
			else if(transform.rotation.eulerAngles.z <= 360	&& transform.rotation.eulerAngles.z > 180)
			{
					
				transform.position = oldPosition;
				transform.rotation = oldRotation;
				rotatingIn = false;
			}
		}
		
		
		
		
		
		//BOB UP AND DOWN
		if(doBob && !rotatingIn){
			// Adds only this frame's change of each sine, so the bob layers onto other movement.
			// Periods are 1.6 s in x and 1.2 s in y, with amplitudes 0.003 and 0.001.
			float newXPos = transform.position.x +  (Mathf.Sin(Time.time*Mathf.PI/.8f) - Mathf.Sin((Time.time-Time.deltaTime)*Mathf.PI/.8f)) * .003f;
			float newYPos = transform.position.y +  (Mathf.Sin(Time.time*Mathf.PI/.6f) - Mathf.Sin((Time.time-Time.deltaTime)*Mathf.PI/.6f)) * .001f;
			
			transform.position = new Vector3(newXPos, newYPos, transform.position.z);
			
		}
		
		
		
		if(CustomControlManager.GetButtonDown ("Back Button"))
			GameManager.instance.LoadAnotherScene("Menu1");
		
		//UNLOCK LEVEL 3
		if(Input.GetKeyDown (KeyCode.JoystickButton2) && Input.GetKey (KeyCode.JoystickButton6) && Input.GetKey (KeyCode.JoystickButton4) && Input.GetKey (KeyCode.JoystickButton5) && Input.GetKey (KeyCode.JoystickButton3) && Input.GetKey (KeyCode.JoystickButton11) && !Input.GetKey (KeyCode.JoystickButton7) && Input.GetAxis("Vertical")>.7){
			PlayerPrefs.SetInt("IsLevel3Unlocked", 1);
			PlayerPrefs.Save();
		}
	}
	
	public void playSounds(){
		BackgroundMusicPlayer.instance.PlayAudioClip(musicName);
		GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat ("SoundVolume", 1);
		GetComponent<AudioSource>().Play();
	}
	
	public void AddRotationValue(float rotationValue)
	{
		transform.RotateAround(rotateAroundThisPoint.position, Vector3.forward, rotationValue * 170);
	}
	
	
}
