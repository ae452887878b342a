/*
 * Plays a tablet-grab cutscene over the menu. Start freezes the menu input, stops the music, plays
 * a sound and launches AutoAdvance. Update steps the sprite frames by elapsed time, lifts the
 * flash by up to 0.2 units in the last 70% of the animation, and pulses its alpha. AutoAdvance
 * waits four times timeToSceneChange on the first play and once that time afterwards, then loads
 * the briefing menu at the operation-selection screen.
 */
using UnityEngine;
using System.Collections;

public class TabletGrabberLogic : MonoBehaviour {

	public GameObject menuBehaviourObject;
	public GameObject flashObject;
	public GameObject spriteObject;
	
	float animationTimer = 0;
	public Sprite[] animationSprites;
	
	public float timeToSceneChange= 1;
	public float framesPerSecond = 10;



	// Use this for initialization
	void Start () {
		
		if(menuBehaviourObject == null)
			menuBehaviourObject = GameObject.Find ("Menu Screens").gameObject;

		if(spriteObject == null)
			spriteObject = transform.Find ("TabletGrabber Animation").gameObject;
		
		if(flashObject == null)
			flashObject = transform.Find ("TabletGrab Flash").gameObject;
		
		spriteObject.GetComponent<Renderer>().enabled = true;
		flashObject.GetComponent<Renderer>().enabled = true;
		
		
		// Disabling both the active screen's input and the MenuBehaviour stops menus reacting
		// during the cutscene.
		menuBehaviourObject.GetComponent<MenuBehaviour>().activeMenuScreen.GetComponent<MenuScreenBehaviour>().enabled = false;
		menuBehaviourObject.GetComponent<MenuBehaviour>().enabled = false;
		
		animationTimer = 0;
		
		BackgroundMusicPlayer.instance.Stop();
		GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat ("SoundVolume", 1);
		GetComponent<AudioSource>().Play();
		
		StartCoroutine("AutoAdvance");
	}

	// Update is called once per frame
	void Update () {
		
		animationTimer += Time.deltaTime;
		int animationFrame = (int)(animationTimer * framesPerSecond);
		
		// Indices past the end are pulled back to the last sprite; the bounds check below guards
		// the array access.
		if(animationFrame > animationSprites.Length)
			animationFrame = animationSprites.Length - 1;
		
		if(animationFrame < 0)
			animationFrame = 0;
		
		if(animationFrame < animationSprites.Length)
			spriteObject.GetComponent<SpriteRenderer>().sprite = animationSprites[animationFrame];
		
		// Length − 1 is kept at least 1 so the division cannot be by zero. Example: 11 sprites at
		// 10 fps reach progress 1 after 1 s.
		int arrayLength = (animationSprites.Length -1);
		if(arrayLength <= 0)
			arrayLength = 1;
		float animationProgress = animationTimer * framesPerSecond / arrayLength;
		if(animationProgress > 1)
			animationProgress = 1;
		if(animationProgress > 0.3f) {
			flashObject.transform.position = transform.position + Vector3.up * 0.2f * (animationProgress-0.3f) / 0.7f;
		}
		
		// |cos(πt)| pulses alpha between 0 and 1 once per second.
		flashObject.GetComponent<Renderer>().material.color = new Color(1,1,1,Mathf.Abs(Mathf.Cos(Mathf.PI * Time.time)));
	}
	
	
	
	IEnumerator AutoAdvance () { 
		while (true) { 
			
			// The first-play flag is saved before waiting, so later runs take the shorter wait.
			if(PlayerPrefs.GetInt("HasPlayedBefore", 0) == 0){
				PlayerPrefs.SetInt("HasPlayedBefore", 1);
				PlayerPrefs.Save();
				yield return new WaitForSeconds(4.0f * timeToSceneChange);
			}
			else
				yield return new WaitForSeconds(1.0f * timeToSceneChange);
			
			
			GoToNextScene();
			
	    } 
			
	}
	
	public void GoToNextScene()
	{
		GameManager.instance.SetSubSceneTarget("Menu Screen OperationSelection");
		GameManager.instance.LoadAnotherScene("BriefingMenu");
	}
	
	
}
