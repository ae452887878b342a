/*
 * Moves the bus sideways each frame by speedX. Either the keyboard axis drives speedX directly, or
 * the pointer's height becomes a target x that the bus accelerates toward; whichever input was
 * used last picks the mode. After moving, Update holds the bus near Sammie during the intro and
 * inside the play area, aims and fades the arrow trail toward Sammie, and unloads riders at the
 * right edge. OnTriggerEnter2D seats up to five Snabells. collectedSnabells, shared by both paths,
 * decides which windows show, which drop-off clip plays and how many rescues are reported.
 */
using UnityEngine;

public class BusController : MonoBehaviour 
{
	protected Rigidbody2D rb;
	public float accelerationX = 4.0f;
	public float targetX = 0.0f;
	public float speedX = 0.0f;
	public float driverModeMaxSpeedX = 1.5f;
	public int collectedSnabells = 0;
	
	private bool hasPointerMoved = false;
	private bool driverInputMode = false;
	
	// Window variables
	public GameObject[] windows;
	
	// Audio variables
	private AudioSource audioSourceIgnition;
	private AudioSource audioSourceDropOff;
	public AudioClip[] dropOffSounds;
	private AudioSource audioSourcePickUp;
	
	// Other variables
	public GameObject sammie;
	public GameObject arrowTrail;
	public Sprite[] arrowTrailSpriteForLevelNumber;
	public GameObject noWindowModel;
	
	void Awake()
	{
		rb = GetComponent<Rigidbody2D>();
		// Kinematic, so physics never pushes the bus; Update sets its position directly.
		rb.isKinematic = true;
	}
	
	void Start () 
	{
		// Update references
		if(arrowTrail == null)
		{
			arrowTrail = transform.Find("Arrow Trail").gameObject;
		}
		
		if(sammie == null)
		{
			sammie = GameObject.Find("Sammie").gameObject;
		}
		
		
		// Attach sound components
		for (int i = 0; i < GetComponents<AudioSource>().Length; i ++)
		{
			// Each audio source is told apart by its priority value: 128 is ignition, 129 drop-off
			// and 130 pick-up.
			if(GetComponents<AudioSource>()[i].priority == 128)
				audioSourceIgnition = GetComponents<AudioSource>()[i];
			if(GetComponents<AudioSource>()[i].priority == 129)
				audioSourceDropOff = GetComponents<AudioSource>()[i];
			if(GetComponents<AudioSource>()[i].priority == 130)
				audioSourcePickUp = GetComponents<AudioSource>()[i];
		}
		
		
		// Update Arrow Trail
		arrowTrail.GetComponent<SpriteRenderer>().sprite = arrowTrailSpriteForLevelNumber [GameManager.instance.levelCurrent];
		
		// Play start sound
		arrowTrail.GetComponent<Renderer>().enabled = true;
		// Volume comes from the saved SoundVolume setting, or 1 if none is stored; every sound
		// here reads it just before playing.
		audioSourceIgnition.volume = PlayerPrefs.GetFloat("SoundVolume",1.0f);
		audioSourceIgnition.Play();
	}
	
	/// <summary>
	/// Position advances by speedX times playAreaTargetWidth/pixelsPerUnit per second, so speedX is
	/// in play-area widths per second; the rest of the frame corrects this new position.
	/// </summary>
	void Update () 
	{
		// Move rigidbody
		transform.position = transform.position + PlatformSettings.playAreaTargetWidth/PlatformSettings.pixelsPerUnit * Time.deltaTime*Vector3.right*speedX;
		
		
		// Input
		// Mouse/Touch input
		if(Input.GetAxis("Pointer X") < 0 || Input.GetAxis("Pointer X") > 0)
		{
			// Any pointer motion this frame switches to pointer mode.
			driverInputMode = false;
		}
		// Keyboard input
		else 
		{
			// Keyboard input counts only past a 0.2 dead zone, and only in frames without pointer
			// motion; the chosen mode then persists until the other input is used.
			if(Input.GetAxis("Horizontal") > 0.2 || Input.GetAxis("Horizontal") < -0.2)
			{
				driverInputMode = true;
			}
		}
		

		
		
		// Driver Input Mode
		if(driverInputMode)
		{
			// Slowdown
			if(Input.GetAxis("Horizontal") > 0.2 && speedX < 0)
			{
				// Pushing against the current motion, or releasing the key inside the dead zone,
				// stops the bus at once. Acceleration is then added with the axis raised to the
				// 13th power, which keeps its sign but damps partial presses: an axis of 0.9 gives
				// about 0.25 of full acceleration, while 1 gives all of it.
				speedX = 0;
			}
			else if(Input.GetAxis("Horizontal") < -0.2 && speedX > 0)
			{
				speedX = 0;
			}
			else if(Input.GetAxis("Horizontal") > -0.2 && Input.GetAxis("Horizontal") < 0.2)
			{
				speedX = 0;
			}
			
			// Accelerate
			speedX += PlatformSettings.playAreaTargetWidth/PlatformSettings.pixelsPerUnit*Time.deltaTime* driverModeMaxSpeedX*Mathf.Pow(Input.GetAxis("Horizontal"),13);
			
		}
		// Pointer Input Mode
		else
		{
			// Determine targetX
			if(Input.GetAxis("Pointer X") != 0 || Input.GetAxis("Pointer Y") != 0 || Input.touchCount > 0)
			{
				// Latches on the first pointer motion or touch; until then the target is the bus's
				// own position, so the bus stays still.
				hasPointerMoved = true;
			}
			
			if(hasPointerMoved)
			{
				// Determine target height
				float yRate = AspectUtility.mousePosition.y/AspectUtility.screenHeight;
				
				// Pointer height as a fraction of the screen is clamped to 0.15..0.65 and rescaled
				// to 0..1. For example, a pointer at 40% height gives (0.40 - 0.15)/0.5 = 0.5,
				// which targets halfway across.
				if(yRate < 0.15f)
					yRate = 0.15f;
				
				if(yRate > 0.65f)
					yRate = 0.65f;
				
				// Subtracting half the visible width, in target pixels, puts yRate 0 on the same
				// left limit the clamp below uses and yRate 1 on its right limit.
				yRate = (yRate - 0.15f)/(0.65f - 0.15f);
				
				// Set target width relative to determined target height
				targetX = (yRate*PlatformSettings.playAreaTargetWidth - AspectUtility.screenWidth*(PlatformSettings.screenTargetHeight/AspectUtility.screenHeight)/2)/PlatformSettings.pixelsPerUnit;
			}
			else
			{
				targetX = transform.position.x;
			}

				// Within 0.005 units of the target the bus stops instead of oscillating around it.
				if(transform.position.x > targetX-0.005 && transform.position.x < targetX+0.005)
				{
					speedX = 0;
				}
				// Slowdown, switch speed direction
				else if(transform.position.x > targetX && speedX > 0)
				{
					// Still moving away after passing the target means the bus overshot, so it
					// snaps onto the target and stops.
					speedX = 0;
					transform.position = new Vector3(targetX,transform.position.y,transform.position.z);
				}
				else if(transform.position.x < targetX && speedX < 0)
				{
					speedX = 0;
					transform.position = new Vector3(targetX,transform.position.y,transform.position.z);
				}
				// Accelerate
				else if(transform.position.x < targetX)
				{
					// Otherwise speedX grows toward the target by accelerationX scaled to the play
					// area; this branch applies no speed cap.
					speedX += PlatformSettings.playAreaTargetWidth/PlatformSettings.pixelsPerUnit*Time.deltaTime*accelerationX;
				}
				else if(transform.position.x > targetX)
				{
					speedX -= PlatformSettings.playAreaTargetWidth/PlatformSettings.pixelsPerUnit*Time.deltaTime*accelerationX;
				}

		}
		
		// Special case, Sammie is falling and Bus is in Sammies fall direction
		if(GameStateBehaviour.instance.state == GameStateBehaviour.GameState.intro)
		{
			// During the intro the bus centre may sit at most busExtent - sammieExtent to either
			// side of Sammie, so Sammie stays within the bus width; reaching that bound zeroes the
			// speed.
			if(transform.position.x > sammie.transform.position.x + GetComponent<Renderer>().bounds.extents.x-sammie.GetComponent<Renderer>().bounds.extents.x)
			{
				speedX = 0;
				transform.position = new Vector3(sammie.transform.position.x + GetComponent<Renderer>().bounds.extents.x-sammie.GetComponent<Renderer>().bounds.extents.x,transform.position.y,transform.position.z);
			}
			else if(transform.position.x < sammie.transform.position.x - GetComponent<Renderer>().bounds.extents.x+sammie.GetComponent<Renderer>().bounds.extents.x)
			{
				speedX = 0;
				transform.position = new Vector3(sammie.transform.position.x - GetComponent<Renderer>().bounds.extents.x+sammie.GetComponent<Renderer>().bounds.extents.x,transform.position.y,transform.position.z);
			}
		}
		
		
		// Don't let it fall out the play area horizontally
		if(transform.position.x > (PlatformSettings.playAreaTargetWidth - (AspectUtility.screenWidth*(PlatformSettings.screenTargetHeight/AspectUtility.screenHeight)/2))/PlatformSettings.pixelsPerUnit)
		{
			// The right limit is the play area width minus half the visible screen width, and the
			// left limit is minus half the visible width, both converted from target pixels to
			// world units. Speed is kept, so the bus is pushed back onto the limit every frame it
			// presses outward.
			transform.position = new Vector3((PlatformSettings.playAreaTargetWidth - (AspectUtility.screenWidth*(PlatformSettings.screenTargetHeight/AspectUtility.screenHeight)/2))/PlatformSettings.pixelsPerUnit,transform.position.y,transform.position.z);
		}
		else if(transform.position.x < -(AspectUtility.screenWidth*(PlatformSettings.screenTargetHeight/AspectUtility.screenHeight))/2/PlatformSettings.pixelsPerUnit)
		{
			transform.position = new Vector3(-(AspectUtility.screenWidth*(PlatformSettings.screenTargetHeight/AspectUtility.screenHeight))/2/PlatformSettings.pixelsPerUnit,transform.position.y,transform.position.z);
		}
	
		// Determine visibility of arrow trail pointer
		if(sammie.transform.position.x > transform.position.x - GetComponent<Renderer>().bounds.extents.x - 0.5f && sammie.transform.position.x < transform.position.x + GetComponent<Renderer>().bounds.extents.x + 0.5f)
		{
			// The arrow shows only while Sammie is within the bus half-width plus 0.5 of its
			// centre. Its angle is the offset divided by the bus half-width, taken as radians and
			// converted to degrees, so Sammie one half-width to the left gives about 57 degrees.
			arrowTrail.transform.rotation = Quaternion.AngleAxis((transform.position.x - sammie.transform.position.x)/gameObject.GetComponent<Renderer>().bounds.extents.x*180/Mathf.PI,Vector3.forward);
			
			// Alpha falls linearly with distance: 1 when touching, 0.5 at one unit, and 0 from two
			// units on.
			float arrowTrailAlpha = (2 - Vector3.Distance(transform.position, sammie.transform.position))/2;
			if(arrowTrailAlpha < 0)
				arrowTrailAlpha = 0;
			
			arrowTrail.GetComponent<Renderer>().material.color = new Color(1,1,1,arrowTrailAlpha);
		}
		else
		{
			arrowTrail.GetComponent<Renderer>().material.color = new Color(1,1,1,0);
		}
		
		
		// Drop off
		if(transform.position.x >= PlatformSettings.MapTargetPixPosXToScreenPosX(PlatformSettings.playAreaTargetWidth) - GetComponent<Renderer>().bounds.extents.x + 0.3 && collectedSnabells > 0)
		{
			// Unloading fires once the bus passes the right edge, less its half-width plus 0.3,
			// with anyone aboard. The clip index is the rider count minus one, so with at most
			// five riders dropOffSounds needs five clips. Resetting the count makes this run once
			// per load.
			audioSourceDropOff.clip = dropOffSounds[collectedSnabells-1];
			audioSourceDropOff.volume = PlayerPrefs.GetFloat("SoundVolume",1.0f);
			audioSourceDropOff.Play();
			
			GameDataTracker.AddToRescuedSnabells(collectedSnabells);
			
			collectedSnabells = 0;
		}
		
		
		// Set windows
		for(int i = collectedSnabells; i < windows.Length; i++)
		{
			// Windows at and above the rider count are hidden every frame; lower windows are left
			// as they are.
			windows[i].GetComponent<Renderer>().enabled = false;
		}
		
		// In level 1, before any group is found, every occupied window ends up visible.
		if(GameManager.instance.levelCurrent == 1 && GameDataTracker.groupFound == 0)
		{
			for(int i = 0; i < collectedSnabells; i++)
			{
				windows[i].GetComponent<Renderer>().enabled = false;
				windows[i].GetComponent<Renderer>().enabled = true;
			}
		}
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.gameObject.tag == "Snabell")
		{
			// Only awake or assisted Snabells board, and only while fewer than five ride. The new
			// count minus one is the seat index, so windows needs at least five entries.
			if(col.GetComponent<SnabellBehaviour>().state == SnabellBehaviour.SnabellState.assisted || col.GetComponent<SnabellBehaviour>().state == SnabellBehaviour.SnabellState.awake)
			{
				if(collectedSnabells < 5)
				{
					collectedSnabells++;
					col.gameObject.GetComponent<SnabellBehaviour>().SetState(SnabellBehaviour.SnabellState.beingCollected);
					
					audioSourcePickUp.volume = PlayerPrefs.GetFloat("SoundVolume",1.0f);
					audioSourcePickUp.Play();
					
					// Special case first snabell without window boundaries
					if((GameDataTracker.rescuedSnabells == 0 && collectedSnabells == 1) || (GameManager.instance.levelCurrent == 1 && GameDataTracker.groupFound == 0))
					{

						// For the first rescue ever, or in level 1 before a group is found, a
						// noWindowModel copy is placed at the window's position and parented to
						// the bus as the seat, so it moves with the bus.
						GameObject noWindowSeatPosition = (GameObject)Instantiate(noWindowModel,windows[collectedSnabells-1].transform.position,Quaternion.identity);
						noWindowSeatPosition.transform.parent = transform;
						col.GetComponent<SnabellBehaviour>().busSeatPosition = noWindowSeatPosition;
						
						// And then turn on window to get rid of no window status
						windows[collectedSnabells-1].GetComponent<Renderer>().enabled = true;
					}
					else
					{
						// Otherwise the window object itself is the seat.
						col.GetComponent<SnabellBehaviour>().busSeatPosition = windows[collectedSnabells-1];
					}
					
					
				}
				
			}
		}
	}
	


}
