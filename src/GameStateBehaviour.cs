/*
 * Runs one level as a state machine. An intro paced in real time has a saucer deliver the bus and
 * Sammie, and gameplay follows in groups: snabells spawn for a set time, the game waits until
 * every spawned snabell is rescued, pauses briefly, then starts a harder group. Start picks
 * per-level tuning from GameManager.instance.levelCurrent, sets background and music, and freezes
 * scaled time. Update drives both the intro stages and the group stages. Spawning and infection
 * repeat through InvokeRepeating and CancelInvoke by method-name strings, so renaming those
 * methods means changing the strings too.
 */
using UnityEngine;
using System.Collections;

public class GameStateBehaviour : MonoBehaviour {

	/// <summary>
	/// Singleton set by the first instance to wake; SnabellBehaviour reads it for the current state
	/// and to call GameOver.
	/// </summary>
	public static GameStateBehaviour instance;

	public enum GameState {intro, gameplay, gameover};
	public GameState state;
	/// <summary>
	/// Real seconds for the whole intro: the saucer flies in during the first half (stage 0) and
	/// out during the second (stage 1).
	/// </summary>
	public float fullIntroDuration = 2f;
	/// <summary>
	/// 0 = saucer arriving, 1 = saucer leaving, 2 = intro over.
	/// </summary>
	private int introStage;
	/// <summary>
	/// Read from Time.realtimeSinceStartup because Time.timeScale is 0 and then 0.1 during the
	/// intro, which would stall or slow scaled time.
	/// </summary>
	private float timeAtIntroStart;
	private float timeSinceIntroStart;
	public bool pausedGameplay;
	/// <summary>
	/// Told apart by AudioSource.priority in Start.
	/// </summary>
	private AudioSource audioSourcePause;
	private AudioSource audioSourceStart;
	private AudioSource audioSourceNextGroup;

	private GameObject announcementTextReady;
	private GameObject announcementTextStart;
	private GameObject announcementTextGameOver;
	private GameObject announcementTextGroupFound;

	public GameObject saucer;
	public Sprite saucerEmpty;
	private float saucerStartX;
	private float saucerStartY;
	public float saucerTravelDistanceX;
	public float saucerDeliveryX;
	public float saucerDeliveryY;

	public GameObject sammie;
	public GameObject bus;
	public GameObject dropOffArrow;
	public GameObject[] girders;

	public GameObject dogemModel;

	/// <summary>
	/// Defaults that Start overrides per level and StartNextGroup changes after each group.
	/// </summary>
	private float groupDuration = 60f;
	private float snabellSpawnDelay = 2f;
	private float snabellSpawnTime = 1f;
	/// <summary>
	/// Multiplies snabellSpawnTime after each group; below 1 spawns faster, and on level 1 it grows
	/// the size of the batch instead.
	/// </summary>
	private float snabellSpawnChangeFactor = 0.9f;
	private float sammieSpeedStartFactor = 1f;
	private float sammieSpeedChangeFactor = 1f;

	/// <summary>
	/// Infection tuning: delay before the first infection, repeat interval, countdown given to
	/// infected snabells, and the per-group factors for the last two.
	/// </summary>
	private float infectionStartDelay = 10f;
	private float infectionIntervalTime = 15;
	private float infectionMaxTime = 11f;
	private float infectionIntervalTimeChangeFactor = 0.95f;
	private float infectionMaxTimeChangeFactor = 0.95f;

	private GameObject backgroundGameObject;
	public Sprite[] levelBackgrounds;
	public string[] backgroundMusicNames;
	public float[] startSeekTime;

	public GameObject snabellGameObject;
	/// <summary>
	/// Cumulative over the whole level and never reset; it is compared with
	/// GameDataTracker.rescuedSnabells, which is also cumulative.
	/// </summary>
	private int spawnedSnabells;
	/// <summary>
	/// NaturalSpawnSnabell ticks that spawned nothing; they are paid out together on a later
	/// successful tick.
	/// </summary>
	private int delayedSpawns;

	/// <summary>
	/// Cycles spawning -&gt; spawningfinished -&gt; intermission, and StartNextGroup returns it to
	/// spawning.
	/// </summary>
	public enum GroupStage{spawning, spawningfinished, intermission};
	public GroupStage groupStage;
	private float groupStartTime;
	private float intermissionStartTime;

	private float groupIntermissionTime = 0f;
	private float groupDurationIncrease = 0f;

	/// <summary>
	/// Infection only runs once GameDataTracker.groupFound reaches this value; 999999999 keeps it
	/// off for a level in practice.
	/// </summary>
	private int infectionFirstGroup = 0;

	/// <summary>
	/// Keeps the first instance; any later one destroys its whole GameObject.
	/// </summary>
	private void Awake() {
		if (!instance)
			instance = this;
		else
			Destroy(this.gameObject);
	}

	private void Start() {
		// Lookups by exact scene name; GameObject.Find returns null for a missing name, and the
		// .gameObject access then throws, so these objects must exist in the scene.
		if (announcementTextReady == null) {
			announcementTextReady = GameObject.Find ("Announcement Text GetReady").gameObject;
		}
		if (announcementTextStart == null) {
			announcementTextStart = GameObject.Find ("Announcement Text Start").gameObject;
		}
		if (announcementTextGameOver == null) {
			announcementTextGameOver = GameObject.Find ("Announcement Text GameOver").gameObject;
		}
		if (announcementTextGroupFound == null) {
			announcementTextGroupFound = GameObject.Find ("Announcement Text GroupFound").gameObject;
		}
		if (saucer == null) {
			saucer = GameObject.Find ("SaucerDeliverer").gameObject;
		}
		if (backgroundGameObject == null) {
			backgroundGameObject = GameObject.Find ("Background").gameObject;
		}

		// Priority 128 is the pause sound, 129 the start sound and 130 the next-group sound. Other
		// priorities are ignored, and if two sources share a priority the later one wins.
		for (int i = 0; i < GetComponents<AudioSource>().Length; i++) {
			if (GetComponents<AudioSource>()[i].priority == 128) {
				audioSourcePause = GetComponents<AudioSource>()[i];
			}
			if (GetComponents<AudioSource>()[i].priority == 129) {
				audioSourceStart = GetComponents<AudioSource>()[i];
			}
			if (GetComponents<AudioSource>()[i].priority == 130) {
				audioSourceNextGroup = GetComponents<AudioSource>()[i];
			}
		}

		// The saucer's flight in Update is measured from this starting point.
		saucerStartX = saucer.transform.position.x;
		saucerStartY = saucer.transform.position.y;

		// Sammie and the bus stay hidden until the saucer reaches its delivery point.
		sammie.renderer.enabled = false;
		bus.renderer.enabled = false;

		// The level index selects the music, its seek offset and the background, so each array
		// needs an entry for every level index.
		BackgroundMusicPlayer.instance.PlayAnotherAudioClipAndSeekTime(backgroundMusicNames[GameManager.instance.levelCurrent], startSeekTime[GameManager.instance.levelCurrent]);
		backgroundGameObject.GetComponent<SpriteRenderer>().sprite = levelBackgrounds[GameManager.instance.levelCurrent];

		// Per-level tuning. On level 1, snabellSpawnTime is used as a batch count of infected
		// snabells, not as an interval: 3, then 4.05 (cast to 4), then 5.47 (cast to 5).
		if(GameManager.instance.levelCurrent == 0) {
			groupDuration = 9;
			groupIntermissionTime = 0.2f;
			groupDurationIncrease = 3;
			snabellSpawnDelay = 2;
			snabellSpawnTime = 1;
			snabellSpawnChangeFactor = 0.9f;
			sammieSpeedStartFactor = 1;
			sammieSpeedChangeFactor = 1.03f;
			infectionFirstGroup = 0;
			infectionStartDelay = 10;
			infectionIntervalTime = 19;
			infectionMaxTime = (17.9f);
			infectionIntervalTimeChangeFactor = 0.75f;
			infectionMaxTimeChangeFactor = 0.93f;
		} else if(GameManager.instance.levelCurrent == 1) {
			groupDuration = 1;
			groupIntermissionTime = 1.2f;
			groupDurationIncrease = 0;
			snabellSpawnDelay = 0;
			snabellSpawnTime = 3;
			snabellSpawnChangeFactor = 1.35f;
			sammieSpeedStartFactor = 1;
			sammieSpeedChangeFactor = 1.015f;
			infectionFirstGroup = 999999999;
			infectionStartDelay = 1;
			infectionIntervalTime = 1;
			infectionMaxTime = (17.9f + 3f);
			infectionIntervalTimeChangeFactor = 0f;
			infectionMaxTimeChangeFactor = 1.07f;
		}else if(GameManager.instance.levelCurrent == 2) {
			groupDuration = 27;
			groupIntermissionTime = 0.7f;
			groupDurationIncrease = 5;
			snabellSpawnDelay = 2;
			snabellSpawnTime = 1;
			snabellSpawnChangeFactor = 0.85f;
			sammieSpeedStartFactor = 1.08f;
			sammieSpeedChangeFactor = 1.12f;
			infectionFirstGroup = 999999999;
			infectionStartDelay = 1;
			infectionIntervalTime = 1;
			infectionMaxTime = 1;
			infectionIntervalTimeChangeFactor = 1f;
			infectionMaxTimeChangeFactor = 1;
		}else if(GameManager.instance.levelCurrent == 3) {
			groupDuration = 24;
			groupIntermissionTime = 0.7f;
			groupDurationIncrease = 3f;
			snabellSpawnDelay = 2;
			snabellSpawnTime = 2;
			snabellSpawnChangeFactor = 0.9f;
			sammieSpeedStartFactor = 1;
			sammieSpeedChangeFactor = 1;
			infectionFirstGroup = 2;
			infectionStartDelay = 5;
			infectionIntervalTime = 22;
			infectionMaxTime = (17.9f - 3f);
			infectionIntervalTimeChangeFactor = 0.9f;
			infectionMaxTimeChangeFactor = 0.9f;
		}

		// Level 1 opens with (int)3 = 3 infected snabells; level 2 places its girders first; level
		// 3 adds two dogem models, the second turned 180 degrees. Every other level opens with one
		// healthy snabell.
		if(GameManager.instance.levelCurrent == 1) {
			SpawnMultipleSnabells((int) snabellSpawnTime, true);
		}
		else if (GameManager.instance.levelCurrent == 2) {
			moveGirders ();
			SpawnSnabell();
		}
		else if (GameManager.instance.levelCurrent == 3) {
			Instantiate(dogemModel, new Vector3(-2.751829f, -0.0359556f, 0f), Quaternion.identity);
			Instantiate(dogemModel, new Vector3(0.6873422f, -0.01100569f, 0f), Quaternion.Euler(0, 0, 180));
			SpawnSnabell();
		}
		else {
			SpawnSnabell();
		}

		// Zero time scale holds physics and scaled timers during the intro, while Update keeps
		// timing the intro in real seconds.
		introStage = 0;
		Time.timeScale = 0f;
		timeAtIntroStart = Time.realtimeSinceStartup;
		timeSinceIntroStart = 0;
	}
	
	private void Update() {
		// Recomputed every frame but only read during the intro.
		timeSinceIntroStart = Time.realtimeSinceStartup - timeAtIntroStart;
		if (state == GameState.intro) {
			if (introStage == 0) {
				// X moves linearly from saucerStartX toward saucerDeliveryX over half the intro. Y
				// is deliveryY + (startY - deliveryY) * cos(t/D*pi): at t = 0 it is startY, and at
				// t = D/2 the cosine is 0, giving deliveryY. With D = 2 and t = 0.5, Y is still
				// 0.707 of the way up.
				saucer.transform.position = new Vector3(saucerStartX + (saucerDeliveryX - saucerStartX)*timeSinceIntroStart/(fullIntroDuration/2f), saucerDeliveryY + (saucerStartY - saucerDeliveryY)*Mathf.Cos (timeSinceIntroStart/fullIntroDuration*Mathf.PI), saucer.transform.position.z);
				// Halfway point: the Ready text shows, the saucer turns empty, Sammie and the bus
				// appear, and the scene runs at a tenth of normal speed.
				if (timeSinceIntroStart >= fullIntroDuration/2f) {
					introStage = 1;
					announcementTextReady.GetComponent<ShadowTextBehaviour>().SetVisible(true);
					saucer.GetComponent<SpriteRenderer>().sprite = saucerEmpty;
					Time.timeScale = 0.1f;
					sammie.renderer.enabled = true;
					bus.renderer.enabled = true;
					
					bus.GetComponent<BusController>().enabled = true;
				}
			}
			else if (introStage == 1) {
				// X keeps its linear rate past the delivery point. The cosine phase now starts at
				// pi, so Y goes from deliveryY at t = D/2 (cos 3pi/2 = 0) back up to startY at t =
				// D (cos 2pi = 1).
				saucer.transform.position = new Vector3(saucerStartX + (saucerDeliveryX - saucerStartX)*timeSinceIntroStart/(fullIntroDuration/2f), saucerDeliveryY + (saucerStartY - saucerDeliveryY)*Mathf.Cos (Mathf.PI + timeSinceIntroStart/fullIntroDuration*Mathf.PI), saucer.transform.position.z);
				// The intro ends: normal time returns, Sammie starts moving, and the spawners,
				// infection and pause polling begin.
				if (timeSinceIntroStart >= fullIntroDuration) {
					introStage = 2;
					Destroy (saucer);
					announcementTextReady.GetComponent<ShadowTextBehaviour>().SetVisible(false);
					announcementTextStart.GetComponent<ShadowTextBehaviour>().SetVisible(true);
					
					audioSourceStart.volume = PlayerPrefs.GetFloat ("SoundVolume", 1.0f);
					audioSourceStart.Play ();
					
					Time.timeScale = 1f;
					sammie.GetComponent<SammieController>().enabled = true;
					// SetSpeed is given a multiple of the current speed, so these factors compound
					// across calls; on level 2, for example, the start factor is 1.08.
					sammie.GetComponent<SammieController>().SetSpeed(sammie.GetComponent<SammieController>().speed * sammieSpeedStartFactor);
					StartCoroutine(HideShadowTextMesh(announcementTextStart, 1f));
					if (GameManager.instance.levelCurrent != 1) {
						// Level 1 spawns in batches from StartNextGroup instead of on a timer.
						InvokeRepeating("NaturalSpawnSnabell", snabellSpawnDelay, snabellSpawnTime);
					}
					if (GameDataTracker.groupFound >= infectionFirstGroup) {
						InvokeRepeating("InfectSnabell", infectionStartDelay, infectionIntervalTime);
					}
					// Time.time is scaled, so a paused game (timeScale 0) also stops the group
					// clock.
					groupStartTime = Time.time;
					state = GameState.gameplay;
					
					StartCoroutine(PauseCoroutine());
				}
			}
		}
		else if (state == GameState.gameplay) {
			if (groupStage == GroupStage.spawning) {
				// The group's spawning window is over; the repeating spawners stop, and only
				// rescuing the remaining snabells is left.
				if (Time.time >= groupStartTime + groupDuration) {
					groupStage = GroupStage.spawningfinished;
					
					if(IsInvoking("SpawnSnabell")) {
						CancelInvoke("SpawnSnabell");
					}
					if(IsInvoking("NaturalSpawnSnabell")) {
						CancelInvoke("NaturalSpawnSnabell");
					}
				}
			}
			else if (groupStage == GroupStage.spawningfinished) {
				// Shows the drop-off arrow once every spawned snabell is either rescued or counted
				// in the bus's collectedSnabells.
				if (GameDataTracker.rescuedSnabells + bus.GetComponent<BusController>().collectedSnabells == spawnedSnabells) {
					dropOffArrow.renderer.enabled = true;
				}
				// The group is done when the cumulative rescued count equals the cumulative
				// spawned count. Infection is cancelled here, so StartNextGroup can restart it
				// with a new interval without stacking repeats.
				if (GameDataTracker.rescuedSnabells == spawnedSnabells) {
					if(IsInvoking("InfectSnabell")) {
						CancelInvoke("InfectSnabell");
					}

					intermissionStartTime = Time.time;
					groupStage = GroupStage.intermission;
				}
			}
			else if (groupStage == GroupStage.intermission) {
				// Hidden every intermission frame.
				dropOffArrow.renderer.enabled = false;
				if (Time.time >= intermissionStartTime + groupIntermissionTime) {
					StartNextGroup();
				}
			}
		}
	}

	/// <summary>
	/// Makes the next group harder. Level 0 after its first group: duration 9 -&gt; 12, spawn
	/// interval 1 -&gt; 0.9, Sammie speed x1.03, infection interval 19 -&gt; 14.25, infection
	/// countdown 17.9 -&gt; 16.647.
	/// </summary>
	public void StartNextGroup() {
		groupDuration = groupDuration + groupDurationIncrease;
		// Zero delay makes the next group's spawning start at once.
		snabellSpawnDelay = 0;
		snabellSpawnTime = snabellSpawnTime*snabellSpawnChangeFactor;
		
		sammie.GetComponent<SammieController>().SetSpeed(sammie.GetComponent<SammieController>().speed * sammieSpeedChangeFactor);
		
		// This check uses groupFound before the increment below, while the one near the end uses
		// the value after it. On level 3 (first infected group 2), the group that moves groupFound
		// from 1 to 2 skips scaling here but still starts infection there.
		if (GameDataTracker.groupFound >= infectionFirstGroup) {
			infectionIntervalTime = infectionIntervalTime*infectionIntervalTimeChangeFactor;
			infectionMaxTime = infectionMaxTime*infectionMaxTimeChangeFactor;
		}
		else if (GameManager.instance.levelCurrent == 1) {
			infectionMaxTime = infectionMaxTime*infectionMaxTimeChangeFactor;
		}
		
		audioSourceNextGroup.volume = PlayerPrefs.GetFloat ("SoundVolume", 1.0f);
		audioSourceNextGroup.Play ();
		
		announcementTextStart.GetComponent<ShadowTextBehaviour>().SetVisible(false);
		// groupFound is incremented afterwards and counts from 0, so +2 gives the 1-based number
		// of the group now starting; after the first group it reads 2.
		announcementTextGroupFound.GetComponent<TextMeshTranslator>().insertInt = GameDataTracker.groupFound + 1 + 1;
		announcementTextGroupFound.GetComponent<TextMeshTranslator>().updateTranslation();
		announcementTextGroupFound.GetComponent<ShadowTextBehaviour>().SetVisible(true);
		announcementTextGroupFound.GetComponent<ShadowTextBehaviour>().UpdateShadows();
		StartCoroutine(HideShadowTextMesh(announcementTextGroupFound, 1.5f));
		GameDataTracker.NextGroupFound();
		groupStartTime = Time.time;
		groupStage = GroupStage.spawning;
		
		if(GameManager.instance.levelCurrent == 2) {
			moveGirders();
		}
		
		if(GameManager.instance.levelCurrent == 1) {
			SpawnMultipleSnabells((int) snabellSpawnTime, true);
		}
		else {
			// Restarts with the new, usually shorter interval, since the previous repeat was
			// cancelled when spawning finished.
			InvokeRepeating("NaturalSpawnSnabell", snabellSpawnDelay, snabellSpawnTime);
		}

		if (GameDataTracker.groupFound >= infectionFirstGroup) {
			InvokeRepeating("InfectSnabell", infectionStartDelay, infectionIntervalTime);
		}
	}

	public void SpawnSnabell() {
		SpawnSnabellInfectionOption(false);
	}

	/// <summary>
	/// Places the clone at a random spot in the play area padded by its sprite width, with this
	/// object's rotation. Infected clones get the current infectionMaxTime as their countdown
	/// before their state is set. Every spawn counts toward spawnedSnabells.
	/// </summary>
	public void SpawnSnabellInfectionOption(bool infected) {
		GameObject clone = (GameObject) Instantiate(snabellGameObject, PlatformSettings.MapValuesToScreenPosInPlayAreaPadding(Random.value, Random.value, snabellGameObject.renderer.bounds.size.x), transform.rotation);
		clone.name = "Snabell";
		if (infected) {
			clone.GetComponent<SnabellBehaviour>().infectMaxTime = infectionMaxTime;
			clone.GetComponent<SnabellBehaviour>().SetState(SnabellBehaviour.SnabellState.infected);
		}
		spawnedSnabells++;
	}

	/// <summary>
	/// Each tick succeeds with probability 0.5 + 0.2 * delayedSpawns: 50%, then 70%, then 90%, then
	/// certain once three ticks have missed. A success spawns every missed snabell plus one; for
	/// example, two misses then a hit spawns 3, keeping roughly one snabell per tick.
	/// </summary>
	public void NaturalSpawnSnabell() {
		if (0.5f + (0.2f)*delayedSpawns > Random.value) {
			for (int i = 0; i < delayedSpawns; i++) {
				SpawnSnabell ();
			}
			SpawnSnabell();
			delayedSpawns = 0;
		}
		else {
			delayedSpawns++;
		}
	}

	public void SpawnMultipleSnabells(int numberOfSnabells, bool infected) {
		for (int x = 0; x < numberOfSnabells; x++) {
			SpawnSnabellInfectionOption(infected);
		}
	}

	/// <summary>
	/// Picks the last awake snabell in the order FindGameObjectsWithTag returns; if none is awake,
	/// nothing happens.
	/// </summary>
	public void InfectSnabell() {
		GameObject chosenSnabell = null;
		GameObject[] snabellGameObjects = GameObject.FindGameObjectsWithTag ("Snabell");
		for (int i = 0; i < snabellGameObjects.Length; i++) {
			if(snabellGameObjects[i].GetComponent<SnabellBehaviour>().state == SnabellBehaviour.SnabellState.awake) {
				chosenSnabell = snabellGameObjects[i];
			}
		 }
		if (chosenSnabell != null) {
			chosenSnabell.GetComponent<SnabellBehaviour>().infectMaxTime = infectionMaxTime;
			chosenSnabell.GetComponent<SnabellBehaviour>().SetState(SnabellBehaviour.SnabellState.infected);
		}
	}
	
	/// <summary>
	/// Each girder moves to a random play-area spot padded by its half-width (bounds.extents);
	/// snabells are padded by their full width instead.
	/// </summary>
	public void moveGirders() {
		for (int i = 0; i < girders.Length; i++) {
			girders[i].collider2D.enabled = false;
			girders[i].transform.position = PlatformSettings.MapValuesToScreenPosInPlayAreaPadding(Random.value, Random.value, girders[i].renderer.bounds.extents.x);
			girders[i].collider2D.enabled = true;
		}
	}

	/// <summary>
	/// Once state leaves gameplay, PauseCoroutine's loop ends, so pause and select input stop being
	/// read.
	/// </summary>
	public void GameOver() {
		state = GameState.gameover;
		announcementTextGameOver.GetComponent<ShadowTextBehaviour>().SetVisible(true);
		announcementTextStart.GetComponent<ShadowTextBehaviour>().SetVisible(false);
		announcementTextGroupFound.GetComponent<ShadowTextBehaviour>().SetVisible(false);
		
		if(IsInvoking("PauseCoroutine")) {
			CancelInvoke("PauseCoroutine");
		}
		
		Time.timeScale = 0f;
		StartCoroutine(GameOverSceneChange (1f));
	}
	
	/// <summary>
	/// Waits in real time because timeScale is 0 here, so a scaled wait would never end. The outer
	/// loop runs only once. timeScale is restored before the hand-off, so the next scene does not
	/// start frozen.
	/// </summary>
	private IEnumerator GameOverSceneChange(float delay) {
		while (true) {
			float pauseEndTime = Time.realtimeSinceStartup + delay;
			while (Time.realtimeSinceStartup < pauseEndTime)
				yield return 0;
			break;
		}
		Time.timeScale = 1f;
		
		GameManager.instance.GameOver(GameDataTracker.rescuedSnabells,GameDataTracker.groupFound);
	}
	
	/// <summary>
	/// Polls each frame while in gameplay; yield return null keeps running at timeScale 0, so
	/// unpausing still works. Select only acts while time is frozen, and it restores timeScale
	/// before loading Menu1.
	/// </summary>
	private IEnumerator PauseCoroutine() {
		while (state == GameState.gameplay) {
			if (Input.GetButtonDown("Pause")) {
				if (pausedGameplay) {
					GameObject.Find ("Pause Text").GetComponent<ShadowGUITextBehaviour>().SetVisible(false);
					pausedGameplay = false;
					Time.timeScale = 1f;
				}
				else {
					audioSourcePause.volume = PlayerPrefs.GetFloat ("SoundVolume", 1.0f);
					audioSourcePause.Play ();
					
					GameObject.Find ("Pause Text").GetComponent<ShadowGUITextBehaviour>().SetVisible(true);
					pausedGameplay = true;
					Time.timeScale = 0f;
				}
			}

			if (Input.GetButtonDown("Select") && Time.timeScale == 0f) {
				Time.timeScale = 1f;
				GameManager.instance.LoadAnotherScene ("Menu1");
			}

			yield return null;
		}
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so the delay stretches while the game is paused.
	/// </summary>
	private IEnumerator HideShadowTextMesh(GameObject textMeshGameObject, float delay) {
		yield return new WaitForSeconds(delay);
		textMeshGameObject.GetComponent<ShadowTextBehaviour>().SetVisible(false);
	}

	private void OnDestroy() {
		if(IsInvoking("PauseCoroutine")) {
			CancelInvoke("PauseCoroutine");
		}
		if(IsInvoking("HideShadowTextMesh")) {
			CancelInvoke("HideShadowTextMesh");
		}
	}

}
