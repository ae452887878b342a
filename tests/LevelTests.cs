/*
 * Plays level scenes built by hand in Level, which fills game, sammie, bus and wall. Hit, Board,
 * Deliver and PlayFirstWave use those fields, so every fact that needs them calls Level first and
 * again after each Host.Reset. Collisions and triggers reach the scripts through SendMessage with
 * hand-made Collision2D and Collider2D arguments, and time moves through Frame at 1/60 s or
 * through Run. Objects with several AudioSources are told apart by priority: Add gives the nth
 * source 128 + n, and Sound finds a source by that number.
 */
using UnityEngine;
using Xunit;
using static SnabellBehaviour;

/// <summary>
/// A level scene, Level0 to Level3, played through its scripts: the intro, Sammie, the bus,
/// Snabells, waves, infection, pause, game over with the results, and screen scaling.
/// </summary>
public class LevelTests : Scene {
	/// <summary>
	/// Set by Level and read by the helpers below; they are null until Level runs.
	/// </summary>
	GameStateBehaviour game;
	SammieController sammie;
	BusController bus;
	Collider2D wall;

	/// <summary>
	/// Names are the prefix plus the index; for example, Named&lt;AudioClip&gt;("Music", 4) gives
	/// Music0 to Music3, matching backgroundMusicNames.
	/// </summary>
	static T[] Named<T>(string prefix, int count) where T : Object, new() {
		var items = new T[count];
		for (int i = 0; i < count; i++)
			items[i] = new T { name = prefix + i };
		return items;
	}

	/// <summary>
	/// Returns the same object so that calls nest; with sounds 3 the sources get priorities 128,
	/// 129 and 130.
	/// </summary>
	static GameObject Add<T>(GameObject thing, int sounds = 0) where T : Component, new() {
		thing.AddComponent<T>();
		for (int i = 0; i < sounds; i++)
			thing.AddComponent<AudioSource>().priority = 128 + i;
		return thing;
	}

	/// <summary>
	/// The y scale is half the x: Sammie's 0.4 gives (0.4, 0.2, 1), and a Snabell's 0.5 gives a
	/// height of 0.25.
	/// </summary>
	static GameObject Body(string name, int sounds, float scale) {
		var thing = Add<Collider2D>(Add<Rigidbody2D>(Add<SpriteRenderer>(new GameObject(name), sounds)));
		thing.transform.localScale = new Vector3(scale, scale / 2, 1);
		return thing;
	}

	// The GameManager and music player kept from earlier scenes, then the level scene's objects.
	void Level(int number) {
		Manager();
		Add<AudioSource>(new GameObject("BackgroundMusicPlayer")).AddComponent<BackgroundMusicPlayer>().audioClips = Named<AudioClip>("Music", 4);
		GameManager.instance.LoadAnotherScene("Level" + number);
		// As with the restart in EachLevelHasItsOwnHazards, the load only shows after a Frame, so
		// the scene's objects are made after it.
		Frame();
		Add<PlatformSettings>(Add<AspectUtility>(MainCamera()));
		var shadow = Host.Prefab(Add<MeshRenderer>(Add<TextMesh>(Make("Shadow"))));
		foreach (string name in new[] { "GetReady", "Start", "GameOver", "GroupFound" }) {
			var text = Add<MeshRenderer>(Add<TextMesh>(Make("Announcement Text " + name))).AddComponent<ShadowTextBehaviour>();
			text.shadowTextModel = shadow;
			text.visibleAtStart = false;
			if (name == "GroupFound")
				text.gameObject.AddComponent<TextMeshTranslator>().translatedStrings = new[] { "Group XXX" };
			Wake(text.gameObject);
		}
		foreach (string name in new[] { "Background", "SaucerDeliverer", "Drop Off Arrow" })
			Add<SpriteRenderer>(new GameObject(name));
		Add<TextMesh>(new GameObject("Score Text"));
		Add<GUIText>(new GameObject("Pause Text")).AddComponent<ShadowGUITextBehaviour>().visibleAtStart = false;
		wall = new GameObject("WallBottom").AddComponent<Collider2D>();
		wall.transform.position = new Vector3(0, -2.9f, 0);
		sammie = Body("Sammie", 5, 0.4f).AddComponent<SammieController>();
		sammie.enabled = false;
		sammie.speed = 3;
		// Pointing straight down at speed 3, Sammie drops 3 units a second.
		sammie.direction = -Mathf.PI / 2;
		bus = Body("Bus", 3, 1.6f).AddComponent<BusController>();
		bus.enabled = false;
		bus.transform.position = new Vector3(0, -2.3f, 0);
		bus.dropOffSounds = Named<AudioClip>("Drop off ", 5);
		bus.arrowTrailSpriteForLevelNumber = Named<Sprite>("Arrow trail ", 4);
		bus.noWindowModel = Host.Prefab(Add<SpriteRenderer>(Make("Seat")));
		Add<SpriteRenderer>(Wake(Make("Arrow Trail", bus.gameObject)));
		bus.windows = new GameObject[5];
		for (int i = 0; i < 5; i++)
			bus.windows[i] = Add<SpriteRenderer>(Wake(Make("Window", bus.gameObject)));
		var snabell = Body("Snabell", 2, 0.5f).AddComponent<SnabellBehaviour>();
		snabell.tag = "Snabell";
		snabell.helpBubble = Wake(Make("HelpBubble", snabell.gameObject));
		snabell.infectNumberText = Add<MeshRenderer>(Add<TextMesh>(Wake(Make("InfectNumber", snabell.gameObject))));
		snabell.spriteFalling = new Sprite();
		snabell.spriteInfected = new Sprite();
		// The three sources serve pause (128), the start sound (129) and group found (130), as the
		// facts check.
		game = Add<GameDataTracker>(new GameObject("Game State"), 3).AddComponent<GameStateBehaviour>();
		game.snabellGameObject = Host.Prefab(snabell.gameObject);
		game.dogemModel = Host.Prefab(Add<SpriteRenderer>(Make("Dogem")));
		game.dogemModel.tag = "Dogem";
		game.sammie = sammie.gameObject;
		game.bus = bus.gameObject;
		game.saucerEmpty = new Sprite();
		game.dropOffArrow = GameObject.Find("Drop Off Arrow");
		game.dropOffArrow.renderer.enabled = false;
		game.girders = new[] { Body("Girder 0", 0, 2), Body("Girder 1", 0, 2) };
		game.levelBackgrounds = Named<Sprite>("Background ", 4);
		game.backgroundMusicNames = new[] { "Music0", "Music1", "Music2", "Music3" };
		// Each level's music starts this far in; Level0's begins at 2.5 s.
		game.startSeekTime = new[] { 2.5f, 5, 7.5f, 10 };
		Frame();
	}

	static AudioSource Sound(Component thing, int priority) {
		return System.Array.Find(thing.GetComponents<AudioSource>(), source => source.priority == priority);
	}

	static GameObject Text(string name) {
		return GameObject.Find("Announcement Text " + name);
	}

	static bool Shown(GameObject thing) {
		return thing.renderer.enabled;
	}

	static GameObject[] Snabells(SnabellState state) {
		// FindGameObjectsWithTag returns only objects active in the hierarchy, so inactive prefabs
		// are left out.
		return System.Array.FindAll(GameObject.FindGameObjectsWithTag("Snabell"), snabell => snabell.GetComponent<SnabellBehaviour>().state == state);
	}

	static SnabellState State(GameObject snabell) {
		return snabell.GetComponent<SnabellBehaviour>().state;
	}

	static void Frame() {
		Host.Frame(1 / 60f);
	}

	void PlayFirstWave() {
		// The 2.2 s covers the intro; frames then go on one by one until the wave stops spawning.
		Run(2.2f);
		while (game.groupStage == GameStateBehaviour.GroupStage.spawning)
			Frame();
	}

	static void Drive(float horizontal, float seconds = 1) {
		Host.SetAxis("Horizontal", horizontal);
		Run(seconds);
	}

	void Hit(GameObject snabell) {
		// The normal (0, 1) points straight up from the Snabell.
		sammie.SendMessage("OnCollisionEnter2D", new Collision2D(snabell, new Vector2(0, 1)));
	}

	void Board(GameObject snabell) {
		bus.SendMessage("OnTriggerEnter2D", snabell.collider2D);
	}

	void Deliver() {
		// Driving right for 0.5 s first; then each Snabell is hit, boarded and given a frame of
		// its own.
		Drive(1, 0.5f);
		foreach (var snabell in GameObject.FindGameObjectsWithTag("Snabell")) {
			Hit(snabell);
			Board(snabell);
			Frame();
		}
	}

	[Fact]
	public void IntroDeliversSammieAndTheBusThenSpawnsTheFirstWave() {
		PlayerPrefs.SetFloat("SoundVolume", 0.4f);
		Level(0);
		var music = BackgroundMusicPlayer.instance.GetComponent<AudioSource>();
		// Level0 picks Music0 and seeks it to startSeekTime[0], 2.5 s.
		Assert.Equal(("Music0", 2.5f, true), (music.clip.name, music.time, music.isPlaying));
		Assert.Same(game.levelBackgrounds[0], GameObject.Find("Background").GetComponent<SpriteRenderer>().sprite);
		var saucer = GameObject.Find("SaucerDeliverer");
		float start = Time.time;
		Run(0.9f);
		// Time.time not moving over 0.9 s of frames shows the intro runs with time stopped.
		Assert.Equal(start, Time.time);
		Assert.False(sammie.renderer.enabled || bus.renderer.enabled || Shown(Text("GetReady")));
		Run(0.2f);
		Assert.True(sammie.renderer.enabled && bus.renderer.enabled && bus.enabled && Shown(Text("GetReady")));
		Assert.Same(game.saucerEmpty, saucer.GetComponent<SpriteRenderer>().sprite);
		Assert.Equal(0.1f, Time.timeScale);
		Run(1);
		Assert.True(saucer == null && Shown(Text("Start")) && !Shown(Text("GetReady")));
		// The start sound takes the 0.4 SoundVolume set above, and the time scale is back to 1
		// after the intro's 0.1.
		Assert.Equal((0.4f, true, 1f), (Sound(game, 129).volume, Sound(game, 129).isPlaying, Time.timeScale));
		float y = sammie.transform.position.y;
		Run(1.1f);
		// At speed 3 heading down, 1.1 s moves Sammie 3 × 1.1 = 3.3 down.
		Assert.Equal(-3.3f, sammie.transform.position.y - y, 1);
		Assert.False(Shown(Text("Start")));
		Run(4);
		Assert.True(Snabells(SnabellState.awake).Length > 2);
		foreach (var snabell in Snabells(SnabellState.awake)) {
			// These are the play area's bounds with 0.5 padding, checked directly in the
			// screen-scaling fact.
			Assert.InRange(snabell.transform.position.x, -4.3f, 2.7f);
			Assert.InRange(snabell.transform.position.y, -1.22f, 2.22f);
		}
	}

	[Fact]
	public void SammieKnocksSnabellsLooseAndTheBusCarriesThemOff() {
		Level(0);
		Run(2.2f);
		sammie.transform.position = bus.transform.position + new Vector3(0.4f, 0.5f, 0);
		Run(0.1f);
		sammie.SendMessage("OnTriggerEnter2D", bus.collider2D);
		Frame();
		Assert.Equal(Mathf.PI / 2 - 0.5f, sammie.direction, 4);
		Assert.True(Sound(sammie, 129).isPlaying);
		Host.SetAxis("Pointer X", 1);
		Host.SetMousePosition(new Vector3(0, 0.4f * 544, 0));
		Run(1.5f);
		Assert.Equal(-0.8f, bus.transform.position.x, 2);
		Host.SetAxis("Pointer X", 0);
		Drive(-1);
		Assert.Equal(-4.8f, bus.transform.position.x, 3);
		PlayFirstWave();
		sammie.direction = -Mathf.PI / 2;
		Run(0.1f);
		var awake = Snabells(SnabellState.awake);
		sammie.SendMessage("OnCollisionEnter2D", new Collision2D(awake[0], new Vector2(-0.6f, 0.8f)));
		// Sammie's velocity (0, -3) reflected on the normal n = (-0.6, 0.8): v·n = -2.4, and v −
		// 2(v·n)n = (0, -3) + 4.8 × (-0.6, 0.8) = (-2.88, 0.84).
		Assert.True(new Vector3(-2.88f, 0.84f) == sammie.GetComponent<Rigidbody2D>().velocity);
		Assert.Same(awake[0].GetComponent<SnabellBehaviour>().spriteFalling, awake[0].GetComponent<SpriteRenderer>().sprite);
		float y = awake[0].transform.position.y;
		Run(0.5f);
		Assert.Equal(-0.9f, awake[0].transform.position.y - y, 2);
		foreach (var snabell in awake)
			Board(snabell);
		// The bus takes five, one for each window, so the sixth Snabell stays awake.
		Assert.Equal(5, bus.collectedSnabells);
		Assert.True(Sound(bus, 130).isPlaying);
		Assert.Equal(SnabellState.awake, State(awake[5]));
		Drive(0);
		Assert.True(awake[0] == null && Shown(bus.windows[4]));
		Drive(1);
		Assert.Equal(3.2f, bus.transform.position.x, 3);
		Assert.Equal("5", GameObject.Find("Score Text").GetComponent<TextMesh>().text);
		// Five delivered gives a score of 5 and the fifth drop-off clip, named Drop off 4.
		Assert.Equal(("Drop off 4", true), (Sound(bus, 129).clip.name, Sound(bus, 129).isPlaying));
	}

	[Fact]
	public void AWaveEndsWhenEverySnabellIsDeliveredAndTheNextComesFaster() {
		Level(0);
		Host.SetAxis("Horizontal", 1);
		PlayFirstWave();
		var awake = Snabells(SnabellState.awake);
		for (int i = 1; i < awake.Length; i++) {
			// Boarding all but awake[0] leaves the arrow hidden; it shows once the last one is on
			// board.
			Board(awake[i]);
			Frame();
		}
		Assert.False(Shown(game.dropOffArrow));
		Drive(-1, 0.3f);
		Board(awake[0]);
		Frame();
		Assert.True(Shown(game.dropOffArrow));
		Drive(1);
		Assert.False(Shown(game.dropOffArrow));
		Assert.Equal((1, awake.Length), (GameDataTracker.groupFound, GameDataTracker.rescuedSnabells));
		Assert.True(Sound(game, 130).isPlaying && Shown(Text("GroupFound")));
		Assert.Equal("Group 2", Text("GroupFound").GetComponent<TextMesh>().text);
		// The wave after the first raises Sammie's speed by 3%, from 3 to 3.09.
		Assert.Equal(3 * 1.03f, sammie.speed, 4);
	}

	[Fact]
	public void TheGameInfectsTheLastAwakeSnabellEachIntervalAndItFallsWhenTheCountdownEnds() {
		Level(0);
		PlayFirstWave();
		var awake = Snabells(SnabellState.awake);
		// Knocked loose, the last is passed over for the awake one before it.
		Hit(awake[^1]);
		Run(1.1f);
		var infected = awake[^2];
		var number = infected.transform.Find("InfectNumber").gameObject;
		Assert.Equal(SnabellState.infected, State(infected));
		Assert.Same(game.snabellGameObject.GetComponent<SnabellBehaviour>().spriteInfected, infected.GetComponent<SpriteRenderer>().sprite);
		// The countdown starts at 17 and goes down one a second: 12 after 5 s more.
		Assert.Equal(("17", true), (number.GetComponent<TextMesh>().text, Shown(number)));
		Run(5);
		Assert.Equal("12", number.GetComponent<TextMesh>().text);
		Run(13);
		Assert.Equal((SnabellState.infectedFalling, false), (State(infected), Shown(number)));
		float y = infected.transform.position.y;
		Run(1);
		Assert.Equal(-0.6f, infected.transform.position.y - y, 2);
		// The next awake Snabell from the end is infected in turn, and a hit turns it to assisted.
		Assert.Equal(SnabellState.infected, State(awake[^3]));
		Hit(awake[^3]);
		Assert.Equal(SnabellState.assisted, State(awake[^3]));
	}

	[Fact]
	public void EachLevelHasItsOwnHazards() {
		Level(1);
		var number = Snabells(SnabellState.infected)[2].transform.Find("InfectNumber").gameObject;
		Run(1);
		Assert.False(Shown(number));
		Run(1.2f);
		Assert.True(Shown(number));
		Deliver();
		Run(1.5f);
		// After the first delivery in Level1, four Snabells are infected.
		Assert.Equal(4, Snabells(SnabellState.infected).Length);

		Host.Reset();
		Level(2);
		var places = new Vector3[2];
		for (int i = 0; i < 2; i++) {
			places[i] = game.girders[i].transform.position;
			// These bounds are the Snabell bounds from the intro fact moved in by 0.5 on each
			// side: -4.3 + 0.5 = -3.8, 2.7 − 0.5 = 2.2, -1.22 + 0.5 = -0.72, 2.22 − 0.5 = 1.72.
			Assert.InRange(places[i].x, -3.8f, 2.2f);
			Assert.InRange(places[i].y, -0.72f, 1.72f);
		}
		Run(2.2f);
		// Level2 already starts with Sammie at 3 × 1.08 = 3.24.
		Assert.Equal(3 * 1.08f, sammie.speed, 4);
		// 27 s in 0.05 s steps.
		Run(27, 0.05f);
		Deliver();
		Run(1);
		Assert.Equal(1, GameDataTracker.groupFound);
		// Finding the group moves both girders away from where they started.
		Assert.True(places[0] != game.girders[0].transform.position && places[1] != game.girders[1].transform.position);

		Host.Reset();
		Level(3);
		var dogems = GameObject.FindGameObjectsWithTag("Dogem");
		Assert.Equal(2, dogems.Length);
		Assert.True(new Vector3(-2.751829f, -0.0359556f, 0) == dogems[0].transform.position);
		Assert.True(new Vector3(0.6873422f, -0.01100569f, 0) == dogems[1].transform.position);
		Assert.Equal(180, dogems[1].transform.rotation.eulerAngles.z, 3);
		new GameObject().AddComponent<ButtonActionRestartScene>().Action();
		Frame();
		Assert.Equal(("Level3", 3), (Application.loadedLevelName, GameManager.instance.levelCurrent));
		// The restart destroys the level's objects, while the music player, kept between scenes,
		// survives.
		Assert.True(dogems[0] == null && BackgroundMusicPlayer.instance != null);
	}

	[Fact]
	public void PauseStopsTimeAndSelectThenLeavesForTheMenu() {
		Level(0);
		Run(2.2f);
		var pauseText = GameObject.Find("Pause Text");
		var zone = new GameObject("SlowDownZone").AddComponent<Collider2D>();
		Press(down => Host.SetButton("Pause", down));
		Assert.True(pauseText.GetComponent<GUIText>().enabled && pauseText.transform.GetChild(0).GetComponent<GUIText>().enabled);
		Assert.True(Sound(game, 128).isPlaying);
		// While paused the slow-down zone neither slows time nor restores it.
		sammie.SendMessage("OnTriggerEnter2D", zone);
		sammie.SendMessage("OnTriggerExit2D", zone);
		Assert.Equal(0, Time.timeScale);
		Press(down => Host.SetButton("Pause", down));
		Assert.False(pauseText.GetComponent<GUIText>().enabled || pauseText.transform.GetChild(0).GetComponent<GUIText>().enabled);
		sammie.SendMessage("OnTriggerEnter2D", zone);
		// Heading straight down, entering the zone halves time. With direction 1 rad, entering the
		// same zone leaves time at 1.
		Assert.Equal(0.5f, Time.timeScale);
		sammie.SendMessage("OnTriggerExit2D", zone);
		sammie.direction = 1;
		sammie.SendMessage("OnTriggerEnter2D", zone);
		Assert.Equal(1, Time.timeScale);
		Press(down => Host.SetButton("Select", down));
		// Select does nothing while not paused. Paused, it loads Menu1 and resets the time scale
		// to 1.
		Assert.Equal("Level0", Application.loadedLevelName);
		Press(down => Host.SetButton("Pause", down));
		Press(down => Host.SetButton("Select", down));
		Assert.Equal(("Menu1", 1f), (Application.loadedLevelName, Time.timeScale));
		// The load destroys Sammie, while the kept GameManager stays.
		Assert.True(GameManager.instance != null && sammie == null);
	}

	// The ResultMenu scene's paper texts, then its share link, as MenuFiller's Start leaves them.
	static string Results() {
		var paper = Make("Result Paper");
		var names = new[] { "Rescued", "GroupFound", "Record", "RecordOld", "NewRecord" };
		foreach (string name in names)
			Add<MeshRenderer>(Add<TextMesh>(Wake(Make("Result Paper Text " + name, paper)))).AddComponent<TextMeshTranslator>().translatedStrings = new[] { "XXX" };
		var share = Make("Button Single 2").AddComponent<ButtonActionOpenURL>();
		share.localisedURLs = new[] { "share?XXX" };
		Wake(share.gameObject);
		Wake(Add<MenuFiller>(paper));
		Frame();
		var texts = System.Array.ConvertAll(names, name => paper.transform.Find("Result Paper Text " + name).gameObject);
		// Each text is given with a hidden prefix when its renderer is off, then the share URL,
		// all joined by single spaces.
		return string.Join(" ", System.Array.ConvertAll(texts, text => (Shown(text) ? "" : "hidden ") + text.GetComponent<TextMesh>().text)) + " " + share.localisedURLs[0];
	}

	[Fact]
	public void SammieFallingOutEndsTheGameAndTheResultsKeepANewRecord() {
		Level(0);
		Run(2.2f);
		Deliver();
		sammie.transform.position = Vector3.zero;
		sammie.direction = -Mathf.PI / 2;
		sammie.SendMessage("OnTriggerStay2D", wall);
		// Sammie has not moved yet, so this first message does not end the game.
		Assert.Equal(GameStateBehaviour.GameState.gameplay, game.state);
		Run(1.2f);
		// By now Sammie has dropped 3 × 1.2 = 3.6 to about y -3.6, past the wall at -2.9, and the
		// same message ends the game.
		sammie.SendMessage("OnTriggerStay2D", wall);
		Assert.True(Sound(sammie, 131).isPlaying && Shown(Text("GameOver")));
		Assert.False(Shown(Text("Start")) || Shown(Text("GroupFound")));
		Assert.Equal(0, Time.timeScale);
		Run(0.9f);
		Assert.Equal("Level0", Application.loadedLevelName);
		Run(0.2f);
		// The results load between 0.9 s and 1.1 s after game over, with time running again.
		Assert.Equal(("ResultMenu", 1f), (Application.loadedLevelName, Time.timeScale));
		// The group shown is the count plus one: groupFound 0 reads 1. The new rescued count 1
		// replaces XXX in the share URL.
		Assert.Equal("1 1 hidden 0 0 XXX share?1", Results());
		Assert.Equal((1, 0), (Host.SavedPref("Level0.0Place0"), Host.SavedPref("Level0.0Place0GroupFound")));
		// Once the results are shown, GameManager's counters are back to 0.
		Assert.Equal((0, 0), (GameManager.instance.rescuedSnabells, GameManager.instance.groupFound));
	}

	[Fact]
	public void AResultOnlyEqualToTheRecordIsNotSaved() {
		Manager().GameOver(4, 2);
		Frame();
		// The record is set after GameOver but before Results' Frame, where MenuFiller's Start
		// reads it.
		PlayerPrefs.SetInt("Level0.0Place0", 4);
		// groupFound 2 shows as 3. With 4 rescued equal to the record 4, both RecordOld and
		// NewRecord stay hidden.
		Assert.Equal("4 3 4 hidden 4 hidden XXX share?4", Results());
		Assert.Null(Host.SavedPref("Level0.0Place0"));
	}

	[Fact]
	public void AFallingSnabellEndsTheGameOnlyOnceWhollyBelowTheBottom() {
		Level(0);
		Run(2.2f);
		var snabell = Snabells(SnabellState.awake)[0];
		Hit(snabell);
		while (game.state == GameStateBehaviour.GameState.gameplay) {
			snabell.SendMessage("OnTriggerStay2D", wall);
			Frame();
		}
		// -3.025 is the wall's -2.9 less half a Snabell's 0.25 height (Body scale 0.5), so the
		// game ends only once the top edge is below the wall.
		Assert.InRange(snabell.transform.position.y, -3.08f, -3.025f);
		// The Snabell's second source, priority 129, is its fall sound.
		Assert.True(Sound(snabell.transform, 129).isPlaying);
	}

	[Fact]
	public void ASnabellIsPushedDownOnlyWhileItTouchesBothGirders() {
		Level(0);
		Run(2.2f);
		var snabell = Snabells(SnabellState.awake)[0];
		float y = snabell.transform.position.y;
		void Touch(string message, int girder) => snabell.SendMessage(message, new Collision2D(game.girders[girder], new Vector2(0, 1)));
		Touch("OnCollisionStay2D", 0);
		Touch("OnCollisionExit2D", 0);
		Run(1);
		Touch("OnCollisionStay2D", 1);
		Assert.Equal(y, snabell.transform.position.y);
		Touch("OnCollisionStay2D", 0);
		// Only with both girders touched does one stay message push the Snabell down, by 0.5.
		Assert.Equal(y - 0.5f, snabell.transform.position.y, 4);
	}

	[Fact]
	public void ScreenScalingFollowsTheVisibleHeightAndSammieIsFreedFromCorners() {
		Level(0);
		// At the default 960×544 the target scale is 1.
		Assert.Equal(1, PlatformSettings.targetScale);
		Run(2.2f);
		// Wider than 960:544, so pillarboxed to 1920 x 1088.
		Screen.SetResolution(2176, 1088, true);
		Run(1);
		Assert.Equal(2, PlatformSettings.targetScale);
		// The pillarbox leaves (2176 − 1920) / 2 = 128 pixels a side, and 128 / 2176 = 1/17 of the
		// width; 1088 / 544 gives the scale 2.
		Assert.Equal(1 / 17f, Camera.main.rect.x, 4);
		Assert.True(new Vector3(2.7f, -1.22f, 0) == PlatformSettings.MapValuesToScreenPosInPlayAreaPadding(1, 0, 0.5f));
		Assert.True(new Vector3(-4.3f, 2.22f, 0) == PlatformSettings.MapValuesToScreenPosPadding(0, 1, 0.5f));
		// Target pixel x 800 maps to 3.2 units.
		Assert.Equal(3.2f, PlatformSettings.MapTargetPixPosXToScreenPosX(800), 4);
		// Each case holds its heading for frames − 1 frames and is turned on the next. From (3, 0)
		// heading 0, the new direction is π + 0.01 (3.1515927), checked as −π + 0.01 after
		// subtracting 2π.
		foreach (var (place, heading, frames, escape) in new[] { (new Vector3(-4.7f, 2.6f, 0), 2f, 21, 5.5077877f), (new Vector3(3, 0, 0), 0f, 101, 3.1515927f) }) {
			sammie.transform.position = place;
			sammie.direction = heading;
			Run((frames - 1) / 60f);
			Assert.Equal(heading, sammie.direction, 4);
			Frame();
			Assert.Equal(escape - 2 * Mathf.PI, sammie.direction, 4);
		}
	}
}
