/*
 * Loops through the sprite frames at framesPerSecond from game time. Example: t = 2.35 s at 10 fps
 * with 4 frames gives 23 % 4 = 3.
 */
using UnityEngine;

public class SpriteSwapAnimator : MonoBehaviour {
	
	public Sprite[] frames;
	
	public float framesPerSecond = 10;
	
	void Update () {
	
		int frame = (int)(Time.time * framesPerSecond) % (frames.Length);
		
		if(GetComponent<SpriteRenderer>() != null)
			GetComponent<SpriteRenderer>().sprite = frames[frame];
		
	}
}
