/*
 * Keeps Sammie moving at a constant speed along direction, an angle in radians. Every physics step
 * re-applies direction, bounces reflect the last measured motion, and frames spent stuck near
 * edges are counted and broken up. FixedUpdate records each step's displacement in velocity, which
 * the collision and bus-trigger handlers read. Those handlers write direction or call
 * SetDirection, and the next FixedUpdate turns direction back into a full-speed rigidbody
 * velocity. Triggers also angle Sammie off the bus, halve the time scale in a zone, and end the
 * game once Sammie falls below the bottom wall.
 */
using UnityEngine;

public class SammieController : MonoBehaviour 
{
	public float speed = 0.0f;
	public float direction;
	
	// Audio variables
	private AudioSource audioSourceSnabellBounce;
	private AudioSource audioSourceWallBounce;
	private AudioSource audioSourceAlmostFalling;
	private AudioSource audioSourceFalling;
	private AudioSource audioSourceMetalBounce;
	
	// Corner escape detection
	Vector2 velocity;
	Vector2 lastPosition;
	int horizontalBounceCount = 0;
	int verticalBounceCount = 0;
	int upperLeftCornerCount = 0;
	int upperRightCornerCount = 0;
	int leftSideCount = 0;
	int rightSideCount = 0;
	int upperSideCount = 0;
	 
	void Start () 
	{
		// Get sound components
		for (int i = 0; i < GetComponents<AudioSource>().Length; i ++)
		{
			// Sources are matched by priority: 128 Snabell bounce, 129 wall bounce, 130 almost
			// falling, 131 falling and 132 metal bounce.
			if(GetComponents<AudioSource>()[i].priority == 128)
				audioSourceSnabellBounce = GetComponents<AudioSource>()[i];
			if(GetComponents<AudioSource>()[i].priority == 129)
				audioSourceWallBounce = GetComponents<AudioSource>()[i];
			if(GetComponents<AudioSource>()[i].priority == 130)
				audioSourceAlmostFalling = GetComponents<AudioSource>()[i];
			if(GetComponents<AudioSource>()[i].priority == 131)
				audioSourceFalling = GetComponents<AudioSource>()[i];
			if(GetComponents<AudioSource>()[i].priority == 132)
				audioSourceMetalBounce = GetComponents<AudioSource>()[i];
		}

		
		// Cos(direction - PI/2) equals sin(direction), so this is the unit vector at that angle
		// times speed; direction PI/2 gives (0, speed).
		float x = Mathf.Cos(direction) * speed;
		float y = Mathf.Cos(direction-Mathf.PI/2.0f) * speed;

		GetComponent<Rigidbody2D>().velocity = new Vector2(x,y);
	}
	
	/// <summary>
	/// Each frame finds which edge zone Sammie is in. A zone lies within its half-size plus 0.1 of
	/// the left screen edge, the play area's right edge or the top; side zones count only above 1.5
	/// units over the bottom. The first matching zone wins.
	/// </summary>
	void Update () 
	{
		// Corner and side escape detection
		// Upper left corner
		if(transform.position.x < -(AspectUtility.screenWidth/PlatformSettings.targetScale/2)/PlatformSettings.pixelsPerUnit + transform.GetComponent<Renderer>().bounds.extents.x+0.1f && transform.position.y > AspectUtility.screenHeight/PlatformSettings.targetScale/2/PlatformSettings.pixelsPerUnit - transform.GetComponent<Renderer>().bounds.extents.y - 0.1f)
		{
			upperLeftCornerCount++;
		}
		// Upper right corner
		else if(transform.position.x > (PlatformSettings.playAreaTargetWidth - (AspectUtility.screenWidth/PlatformSettings.targetScale/2))/PlatformSettings.pixelsPerUnit - transform.GetComponent<Renderer>().bounds.extents.x-0.1f && transform.position.y > AspectUtility.screenHeight/PlatformSettings.targetScale/2/PlatformSettings.pixelsPerUnit - transform.GetComponent<Renderer>().bounds.extents.y - 0.1f)
		{
			upperRightCornerCount++;
		}
		// Left side
		else if(transform.position.x < -(AspectUtility.screenWidth/PlatformSettings.targetScale/2)/PlatformSettings.pixelsPerUnit + transform.GetComponent<Renderer>().bounds.extents.x+0.1f && transform.position.y > -(AspectUtility.screenHeight/PlatformSettings.targetScale/2)/PlatformSettings.pixelsPerUnit + 1.5f)
		{
			leftSideCount++;
		}
		// Right side
		else if(transform.position.x > (PlatformSettings.playAreaTargetWidth - (AspectUtility.screenWidth/PlatformSettings.targetScale/2))/PlatformSettings.pixelsPerUnit - transform.GetComponent<Renderer>().bounds.extents.x-0.1f && transform.position.y > -(AspectUtility.screenHeight/PlatformSettings.targetScale/2)/PlatformSettings.pixelsPerUnit + 1.5f)
		{
			rightSideCount++;
		}
		// Upper side
		else if(transform.position.y > AspectUtility.screenHeight/PlatformSettings.targetScale/2/PlatformSettings.pixelsPerUnit - transform.GetComponent<Renderer>().bounds.extents.y - 0.1f)
		{
			upperSideCount++;
		}
		else
		{
			// Outside every zone all counters clear, so counts are consecutive frames. Past 20
			// frames in a corner, 100 at a side or 50 at the top, the checks below move Sammie 0.1
			// units inward and set a fixed new direction.
			upperLeftCornerCount = 0;
			upperRightCornerCount = 0;
			leftSideCount = 0;
			rightSideCount = 0;
			upperSideCount = 0;
		}

		
		// Upper left corner
		if(upperLeftCornerCount > 20)
		{
			// Reset
			upperLeftCornerCount = 0;
			
			// Move it out of the corner
			transform.position += Vector3.right*0.1f + Vector3.down*0.1f;
			
			// Reset direction
			SetDirection(5.5077877f);
		}
		// Upper right corner
		if(upperRightCornerCount > 20)
		{
			// Reset
			upperRightCornerCount = 0;
			
			// Move it out of the corner
			transform.position += Vector3.left*0.1f + Vector3.down*0.1f;
			
			// Reset direction
			SetDirection(3.936991f);
		}
		// Left side
		if(leftSideCount > 100)
		{
			// Reset
			leftSideCount = 0;
			
			// Move it out of the side
			transform.position += Vector3.right*0.1f;
			
			// Reset direction
			SetDirection(0.01f);
		}
		// Right side
		if(rightSideCount > 100)
		{
			// Reset
			rightSideCount = 0;
			
			// Move it out of the side
			transform.position += Vector3.left*0.1f;
			
			// Reset direction
			SetDirection(3.1515927f);
		}
		
		// Upper side
		if(upperSideCount > 50)
		{
			// Reset
			upperSideCount = 0;
			
			// Move it out of the side
			transform.position += Vector3.down*0.1f;
			
			// Reset direction
			SetDirection(4.722389f);
		}
	}
	/// <summary>
	/// velocity here is displacement per physics step, not the rigidbody's velocity;
	/// OnCollisionEnter2D and the bus triggers read it.
	/// </summary>
	void FixedUpdate()
	{
		// Corner detection
		Vector2 CurrentPosition = new Vector2(transform.position.x, transform.position.y);
		velocity = CurrentPosition - lastPosition;
		lastPosition = CurrentPosition;
		
		// Re-applying direction every step keeps the magnitude at speed whatever the physics did,
		// and applies any direction the triggers wrote.
		SetDirection(direction);
	}
	
	void OnCollisionEnter2D(Collision2D col)
	{
		// The incoming motion is the last step's displacement, reflected about the first contact's
		// normal and rescaled to speed.
		Vector3 v_n = col.contacts[0].normal;
		Vector3 v_v = velocity.normalized;
		
		// R = reflection direction vector from our direction
		// N = reflection normal direction vector from the other object
		// V = input incoming direction vector
		Vector3 v_r = Vector3.Reflect(v_v, v_n).normalized;
		GetComponent<Rigidbody2D>().velocity = new Vector2(v_r.x, v_r.y) * speed;
		
		// Atan2 gives direction in -PI..PI, the range the angle bands below assume.
		direction = Mathf.Atan2(GetComponent<Rigidbody2D>().velocity.y,GetComponent<Rigidbody2D>().velocity.x);
			
		
		// Check if direction is horizontalish or verticalish to avoid endless loops
		if(direction > -9*Mathf.PI/180 && direction < 9*Mathf.PI/180)
		{
			horizontalBounceCount++;
		}
		else if(direction > 171*Mathf.PI/180 || direction < -171*Mathf.PI/180)
		{
			horizontalBounceCount++;
		}
		else
		{
			horizontalBounceCount = 0;
		}
		
		// More than two bounces in a row within 9 degrees of horizontal rotate the heading by a
		// random 0 to 36 degrees: counterclockwise when direction is positive, clockwise
		// otherwise.
		if(horizontalBounceCount > 2)
		{
			horizontalBounceCount = 0;
			
			if(direction > 0)
			{
				SetDirection(direction+Random.value*Mathf.PI*0.2f);
			}
			else
			{
				SetDirection(direction-Random.value*Mathf.PI*0.2f);
			}
		}
		
		// Near-vertical means 81 to 99 degrees, up or down.
		if(direction > 81*Mathf.PI/180 && direction < 99*Mathf.PI/180)
		{
			verticalBounceCount++;
		}
		else if(direction < -81*Mathf.PI/180 && direction > -99*Mathf.PI/180)
		{
			verticalBounceCount++;
		}
		else
		{
			verticalBounceCount = 0;
		}
		
		// More than three near-vertical bounces in a row rotate it the same way: counterclockwise
		// when direction is above 90 degrees, clockwise otherwise.
		if(verticalBounceCount > 3)
		{
			verticalBounceCount = 0;
			
			if(direction > 90*Mathf.Deg2Rad)
			{
				SetDirection(direction+Random.value*Mathf.PI*0.2f);
			}
			else
			{
				SetDirection(direction-Random.value*Mathf.PI*0.2f);
			}
		}

	
		// Create sound effect
		if(col.gameObject.tag == "Snabell")
		{
			audioSourceSnabellBounce.volume = PlayerPrefs.GetFloat("SoundVolume",1.0f);
			audioSourceSnabellBounce.Play();
			
			// Hitting an awake or infected Snabell, falling or not, makes it assisted, a state the
			// bus accepts as a rider.
			if(col.gameObject.GetComponent<SnabellBehaviour>().state == SnabellBehaviour.SnabellState.awake || col.gameObject.GetComponent<SnabellBehaviour>().state == SnabellBehaviour.SnabellState.infected || col.gameObject.GetComponent<SnabellBehaviour>().state == SnabellBehaviour.SnabellState.infectedFalling)
			{
				col.gameObject.GetComponent<SnabellBehaviour>().SetState(SnabellBehaviour.SnabellState.assisted);	
			} 
		}
		else if(col.gameObject.tag == "Girder")
		{
			audioSourceMetalBounce.volume = PlayerPrefs.GetFloat("SoundVolume",1.0f);
			audioSourceMetalBounce.Play();
		}
		else if(col.gameObject.tag == "Dogem")
		{
			audioSourceSnabellBounce.volume = PlayerPrefs.GetFloat("SoundVolume",1.0f);
			audioSourceSnabellBounce.Play();
		}
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.gameObject.name == "Bus")
		{
			if(velocity.y < 0)
			{
				// Only while moving down, Sammie leaves upward at PI/2 plus the bus-centre offset
				// divided by the bus half-width, in radians. One half-width right of centre gives
				// PI/2 - 1, about 33 degrees, heading right. Only direction changes here; the next
				// FixedUpdate applies it.
				direction = Mathf.PI/2.0f + (col.gameObject.transform.position.x-transform.position.x)/col.gameObject.GetComponent<Renderer>().bounds.extents.x;
			}
			
			audioSourceWallBounce.volume = PlayerPrefs.GetFloat("SoundVolume",1.0f);
			audioSourceWallBounce.Play();
		}
		else if(col.gameObject.name == "WallDangerZone")
		{
			audioSourceAlmostFalling.volume = PlayerPrefs.GetFloat("SoundVolume",1.0f);
			audioSourceAlmostFalling.Play();
		}
		else if(col.gameObject.name == "SlowDownZone")
		{
			// Time runs at half speed while Sammie moves downward through the zone during unpaused
			// gameplay; leaving the zone restores it unless paused.
			if(direction > -Mathf.PI && direction < 0 && GameStateBehaviour.instance.state == GameStateBehaviour.GameState.gameplay && !GameStateBehaviour.instance.pausedGameplay)
			{
				Time.timeScale = 0.5f;
			}
		}
	}
	
	void OnTriggerExit2D(Collider2D col)
	{
		if(col.gameObject.name == "WallDangerZone")
		{
			audioSourceAlmostFalling.Stop();
		}
		else if(col.gameObject.name == "SlowDownZone" && !GameStateBehaviour.instance.pausedGameplay)
		{
			Time.timeScale = 1;
		}
	}
	
	void OnTriggerStay2D(Collider2D col)
	{
		if(col.gameObject.name == "Bus")
		{
			if(velocity.y < 0)
			{
				// The same turn while still overlapping the bus, so a downward motion that starts
				// inside the trigger is caught too.
				direction = Mathf.PI/2.0f + (col.gameObject.transform.position.x-transform.position.x)/col.gameObject.GetComponent<Renderer>().bounds.extents.x;
			}
		}
		else if(col.gameObject.name == "WallBottom")
		{
			// If head is below platform
			if(transform.position.y + GetComponent<Renderer>().bounds.extents.y < col.gameObject.transform.position.y)
			{
				// The game ends once the top of Sammie's bounds drops below the bottom wall's
				// position.
				audioSourceFalling.volume = PlayerPrefs.GetFloat("SoundVolume",1.0f);
				audioSourceFalling.Play();
				
				GameStateBehaviour.instance.GameOver();
			}
		}
	}
	/// <summary>
	/// Builds velocity from the angle as Start does, then reads direction back through Atan2, so
	/// any angle comes back in -PI..PI; for example, 3*PI/2 returns as -PI/2.
	/// </summary>
	public void SetDirection(float angle)
	{
		float x = Mathf.Cos(angle) * speed;
		float y = Mathf.Cos(angle-Mathf.PI/2.0f) * speed;
		
		GetComponent<Rigidbody2D>().velocity = new Vector2(x,y);
		
		direction = Mathf.Atan2(GetComponent<Rigidbody2D>().velocity.y,GetComponent<Rigidbody2D>().velocity.x);
	}
	
	/// <summary>
	/// Keeps the current heading and rescales it to the new speed; a zero velocity stays zero until
	/// the next FixedUpdate rebuilds it from direction.
	/// </summary>
	public void SetSpeed(float speed)
	{
		this.speed = speed;
		Vector3 v_v = GetComponent<Rigidbody2D>().velocity.normalized;
		GetComponent<Rigidbody2D>().velocity = new Vector2(v_v.x, v_v.y) * speed;
	}
}
