/*
 * Drives one snabell through its states: awake until set to assisted or infected, falling once
 * assisted or once the infection countdown ends, or shrinking into a bus seat and then being
 * destroyed. SetState does each state's one-time setup and Update does the per-frame motion, so
 * state changes should go through SetState. An infected snabell counts down from infectMaxTime,
 * which GameStateBehaviour sets before calling SetState. Sinking fully below the bottom wall in
 * any state except beingCollected or collected calls GameStateBehaviour.instance.GameOver; girder
 * contacts and danger-zone sounds are handled in the physics callbacks.
 */
using UnityEngine;

public class SnabellBehaviour : MonoBehaviour {
	
	protected Rigidbody2D rb;
	public float fallSpeed = 1.8f;
	public float waggleRotation = 0.1f;
	public float waggleSpeed = 1.5f;
	public enum SnabellState {awake, assisted, beingCollected, collected, infected, infectedFalling};
	public SnabellState state;
	public float helpBubbleTime = 1f;
	/// <summary>
	/// Time.time when beingCollected began; the shrink and the move to the seat are measured from
	/// it.
	/// </summary>
	private float collectTime;
	public GameObject busSeatPosition;
	public GameObject helpBubble;
	private AudioSource audioSourceAlmostFalling;
	private AudioSource audioSourceFalling;
	public Sprite spriteFalling;
	public Sprite spriteInfected;
	public GameObject infectNumberText;
	public float infectMaxTime = 10f;
	/// <summary>
	/// Time.time when infection began; the countdown ends at infectTime + infectMaxTime.
	/// </summary>
	public float infectTime;
	public float fallSpeedInfected = 0.6f;
	/// <summary>
	/// Set while touching each girder; touching both at once pushes the snabell down.
	/// </summary>
	private bool insideGirder0 = false;
	private bool insideGirder1 = false;
	
	private void Awake() {
		this.rb = GetComponent<Rigidbody2D>();
		// rb must be set first, although the awake branch of SetState only stores the state.
		SetState(SnabellState.awake);
	}

	private void Start() {
		if (helpBubble == null) {
			helpBubble = transform.Find("HelpBubble").gameObject;
		}
		if (infectNumberText == null) {
			infectNumberText = transform.Find("InfectNumber").gameObject;
		}
		// Priority 128 is the almost-falling sound and 129 the falling sound; the later one wins
		// on a tie.
		for (int i = 0; i < GetComponents<AudioSource>().Length; i++) {
			if (GetComponents<AudioSource>()[i].priority == 128) {
				audioSourceAlmostFalling = GetComponents<AudioSource>()[i];
			}
			if (GetComponents<AudioSource>()[i].priority == 129) {
				audioSourceFalling = GetComponents<AudioSource>()[i];
			}
		}
		Invoke ("RemoveHelpBubble", helpBubbleTime);
	}
	
	private void Update() {
		if (state == SnabellState.assisted) {
			// Physics velocity is negative when the body drops. Adding it to fallSpeed keeps the
			// total descent near fallSpeed: with fallSpeed 1.8 and a velocity of -0.5, the
			// transform adds 1.3 units/s on top of the physics 0.5.
			if (rb.velocity.y < 0) {
				transform.position += Vector3.down * Time.deltaTime * (fallSpeed + rb.velocity.y);
			}
			else {
				transform.position += Vector3.down * Time.deltaTime * fallSpeed;
			}
			// Angle = sin(t * pi * waggleSpeed) * 360 * waggleRotation; the defaults give a swing
			// of 36 degrees either way every 2/1.5 = 1.33 s.
			transform.rotation = Quaternion.AngleAxis(Mathf.Sin (Time.time * Mathf.PI * waggleSpeed) * 360 * waggleRotation, Vector3.forward); 
		}
		else if (state == SnabellState.beingCollected) {
			// After 0.25 s the snabell becomes collected. Scale 1 - 2*elapsed reaches 0.5 by then.
			// Each frame covers elapsed/0.25 of the remaining distance to the seat, so at 0.125 s
			// it moves half the remaining gap and at 0.25 s it reaches the seat.
			if (collectTime > 0 && Time.time - collectTime >= 0.25f) {
				SetState (SnabellState.collected);
			}
			transform.localScale = new Vector3(1 - 2*(Time.time - collectTime), 1 - 2*(Time.time - collectTime), 1 - 2*(Time.time - collectTime));
			transform.position = transform.position + (busSeatPosition.transform.position - transform.position)*((Time.time - collectTime)/0.25f);
		}
		else if (state == SnabellState.collected) {
			// Runs one frame after SetState(collected) has lit the bus seat.
			Destroy (gameObject);
		}
		else if (state == SnabellState.infected) {
			// Whole seconds left, truncated; hidden while the level intro is still running.
			infectNumberText.GetComponent<TextMesh>().text = ((int) (infectTime + infectMaxTime - Time.time)).ToString();
			if (GameStateBehaviour.instance.state == GameStateBehaviour.GameState.intro) {
				infectNumberText.GetComponent<MeshRenderer>().enabled = false;
			} else {
				infectNumberText.GetComponent<MeshRenderer>().enabled = true;
			}
			if (Time.time >= infectTime + infectMaxTime) {
				SetState (SnabellState.infectedFalling);
			}
		}
		else if (state == SnabellState.infectedFalling) {
			if (rb.velocity.y < 0) {
				transform.position += Vector3.down * Time.deltaTime * (fallSpeedInfected + rb.velocity.y);
			}
			else {
				transform.position += Vector3.down * Time.deltaTime * fallSpeedInfected;
			}
			transform.rotation = Quaternion.AngleAxis(Mathf.Sin (Time.time * Mathf.PI * waggleSpeed) * 360 * waggleRotation, Vector3.forward);
		}
	}
	
	/// <summary>
	/// The warning sound plays only for snabells that are awake or assisted.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D col) {
		if (col.gameObject.name == "WallDangerZone") {
			if (state == SnabellState.awake || state == SnabellState.assisted) {
				audioSourceAlmostFalling.volume = PlayerPrefs.GetFloat ("SoundVolume", 1.0f);
				audioSourceAlmostFalling.Play();
			}
		}
	}

	private void OnTriggerExit2D(Collider2D col) {
		if (col.gameObject.name == "WallDangerZone") {
			audioSourceAlmostFalling.Stop();
		}
	}

	private void OnTriggerStay2D(Collider2D col) {
		if (col.gameObject.name == "WallBottom") {
			if (state == SnabellState.awake || state == SnabellState.assisted || state == SnabellState.infected || state == SnabellState.infectedFalling) {
				// Fires only once the sprite's top edge (y + extents.y) is below the wall's y,
				// that is, the snabell is fully below it.
				if (transform.position.y + renderer.bounds.extents.y < col.gameObject.transform.position.y) {
					audioSourceFalling.volume = PlayerPrefs.GetFloat ("SoundVolume", 1.0f);
					audioSourceFalling.Play ();
					GameStateBehaviour.instance.GameOver ();
				}
			}
		}
	}

	private void OnCollisionStay2D(Collision2D col) {
		if (col.gameObject.name == "Girder 0") {
			if (state == SnabellState.awake || state == SnabellState.infected) {
				insideGirder0 = true;
			}
		}
		if (col.gameObject.name == "Girder 1") {
			if (state == SnabellState.awake || state == SnabellState.infected) {
				insideGirder1 = true;
			}
		}
		// Touching both girders at once shifts the snabell down 0.5 units and clears both flags;
		// only awake or infected snabells set them.
		if (insideGirder0 && insideGirder1) {
			transform.position += Vector3.down*0.5f;
			insideGirder0 = false;
			insideGirder1 = false;
		}
	}

	private void OnCollisionExit2D(Collision2D col) {
		if (col.gameObject.name == "Girder 0") {
			insideGirder0 = false;
		}
		if (col.gameObject.name == "Girder 1") {
			insideGirder1 = false;
		}
	}

	private void RemoveHelpBubble() {
		Destroy (helpBubble);
	}

	/// <summary>
	/// Physics2D.IgnoreLayerCollision is a global setting, so it affects every object on these two
	/// layers, not only this one.
	/// </summary>
	private void DoNotCollideWithProps() {
		gameObject.layer = LayerMask.NameToLayer("No collision with Props");
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("No collision with Props"), LayerMask.NameToLayer("Props"), true);
		gameObject.collider2D.enabled = false;
		gameObject.collider2D.enabled = true;
	}
	
	/// <summary>
	/// The field is assigned last, so the branches still see the previous this.state; the parameter
	/// shadows the field.
	/// </summary>
	public void SetState(SnabellState state) {
		if (state == SnabellState.assisted) {
			infectNumberText.renderer.enabled = false;
			DoNotCollideWithProps();
			GetComponent<SpriteRenderer>().sprite = spriteFalling;
		}
		else if (state == SnabellState.beingCollected) {
			collectTime = Time.time;
			// Kinematic and trigger, so physics no longer pushes the snabell while Update moves it
			// to the seat.
			this.rb.isKinematic = true;
			this.collider2D.isTrigger = true;
			audioSourceAlmostFalling.Stop ();
		}
		else if (state == SnabellState.collected) {
			busSeatPosition.renderer.enabled = true;
		}
		else if (state == SnabellState.infected) {
			// Starts the countdown that Update shows and checks against infectMaxTime.
			infectTime = Time.time;
			GetComponent<SpriteRenderer>().sprite = spriteInfected;
			RemoveHelpBubble();
			infectNumberText.GetComponent<TextMesh>().text = ((int)infectMaxTime).ToString();
			infectNumberText.renderer.enabled = true;
		}
		else if (state == SnabellState.infectedFalling) {
			infectNumberText.renderer.enabled = false;
			DoNotCollideWithProps();
		}
		this.state = state;
	}

}
