/*
 * Four tests that build a menu with the Scene helpers, set the fields on screens and buttons while
 * the menu root is still inactive, and then wake it. Each test drives input through Host and
 * advances time with Run and Press. It then checks the selected index, highlight colour, camera
 * height, which screens are active and which prefs were written. The engine state is static and is
 * reset by the Scene constructor before each test.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Menus: choosing by pad, stick, pointer or touch; confirm and back; screen changes with the
/// camera glide; the pointer arrow, companions and clouds; key bindings.
/// </summary>
public class MenuTests : Scene {
	static readonly Color blue = new Color(0, 0, 1);

	/// <summary>
	/// The manager, camera and control manager exist before the menu root. The root comes back
	/// inactive from Make, so each test adds screens and buttons before calling Wake(menu).
	/// </summary>
	static GameObject Setup() {
		Manager();
		MainCamera();
		new GameObject("CustomControlManager").AddComponent<CustomControlManager>();
		return Menu();
	}

	/// <summary>
	/// Reads Camera.main on every call, so it shows each step of the camera glide between screens.
	/// </summary>
	static float CameraY => Camera.main.transform.position.y;
	static MenuScreenBehaviour ScreenScript(GameObject screen) => screen.GetComponent<MenuScreenBehaviour>();
	/// <summary>
	/// Finds the "Button Highlight" child that Scene.Button creates with Part, and reads the colour
	/// of its material.
	/// </summary>
	static Material Highlight(Component button) => button.transform.Find("Button Highlight").renderer.material;
	/// <summary>
	/// Key and Click each take two frames: one with the input down and one with it up.
	/// </summary>
	static void Key(KeyCode key) => Press(down => Host.SetKey(key, down));
	static void Click() => Press(down => Host.SetMouseButton(0, down));

	// 54.4 pixels a unit: orthographicSize 5 on the 544 pixel high screen.
	static void Point(float y) => Host.SetMousePosition(new Vector3(480, 272 + (y - CameraY) * 54.4f));

	/// <summary>
	/// Counts only direct children tagged "Cloud". A cloud nested deeper under a screen is not
	/// counted.
	/// </summary>
	static int Clouds(GameObject screen) {
		int count = 0;
		for (int i = 0; i < screen.transform.childCount; i++)
			if (screen.transform.GetChild(i).CompareTag("Cloud"))
				count++;
		return count;
	}

	[Fact]
	public void PadAndStickChooseConfirmAndGoBackWithTheCameraGlide() {
		var menu = Setup();
		var main = MenuScreen(menu, "Menu Screen Main", 0);
		var options = MenuScreen(menu, "Menu Screen Options", 20);
		// The buttons sit at y 0, -1, -2 and -3, so index i is i units below the screen. Blue is a
		// known colour that the menu's own recolouring can be told apart from.
		var buttons = new ButtonActionChangeMenuScreen[4];
		for (int i = 0; i < 4; i++) {
			buttons[i] = Button<ButtonActionChangeMenuScreen>(main, "Button " + i, -i);
			buttons[i].targetMenuScreen = options;
			Highlight(buttons[i]).color = blue;
		}
		buttons[3].immediate = true;
		ScreenScript(options).backMenuScreen = main;
		ScreenScript(options).savePlayerPrefsOnBack = true;
		Button<ButtonActionChangeMenuScreen>(options, "First", 0);
		Button<ButtonActionChangeMenuScreen>(options, "Second", -1);
		Wake(menu);
		// Options was created active by MenuScreen, so false here shows that waking the menu hid
		// it and that this early Return did not open it. The selected first button's highlight has
		// lost its blue.
		Key(KeyCode.Return);
		Assert.False(options.activeSelf);
		Assert.Equal(0, CameraY);
		Assert.True(Highlight(buttons[0]).color.b < 0.5f);

		Host.SetButton("Down Button", true);
		// With Down held, a sample every 0.25 s gives 1, 1, 2, 3, 3: one step at once, a pause,
		// then repeats. The selection stops at the last button and does not wrap.
		foreach (int expected in new[] { 1, 1, 2, 3, 3 }) {
			Run(0.25f);
			Assert.Equal(expected, ScreenScript(main).selectedButton);
		}
		Host.SetButton("Down Button", false);
		// A stick value of 0.5 does not move the selection, while 0.7 moves it. A positive value
		// moves up (3 to 2), 0 keeps it, and -0.7 moves down again (2 to 3).
		foreach (var (axis, expected) in new[] { (0.5f, 3), (0.7f, 2), (0f, 2), (-0.7f, 3) }) {
			Host.SetAxis("Vertical", axis);
			Host.Frame(1 / 60f);
			Assert.Equal(expected, ScreenScript(main).selectedButton);
		}
		Host.SetAxis("Vertical", 0);
		Assert.Equal(blue, Highlight(buttons[2]).color);

		// Confirms button 2, and the assertion expects the camera at the options screen's y of 20
		// right after the press.
		Key(KeyCode.JoystickButton0);
		Assert.Equal(20, CameraY);
		Run(0.2f);
		Press(down => Host.SetButton("Down Button", down));
		// Set only in memory before going back, so the saved value shows that
		// savePlayerPrefsOnBack wrote the prefs out.
		PlayerPrefs.SetInt("Saved", 1);
		Key(KeyCode.Backspace);
		Run(0.5f);
		// Halfway through the glide back the camera lies strictly between the two screens. After
		// another 0.5 s it has reached 0.
		Assert.InRange(CameraY, 1, 19);
		Run(0.5f);
		Assert.Equal(0, CameraY, 4);
		// Down moved the options selection to 1 before going back, so 0 here shows that it was
		// reset.
		Assert.Equal(0, ScreenScript(options).selectedButton);
		Assert.Equal(1, Host.SavedPref("Saved"));
	}

	[Fact]
	public void PointerAndTouchSelectAndAReleaseRunsOnlyThisScreensPressedButton() {
		var menu = Setup();
		// Top (index 0, y 1) leads at once to options at y 3. Bottom (index 1, y -1) leads to
		// other.
		var main = MenuScreen(menu, "Menu Screen Main", 0);
		var options = MenuScreen(menu, "Menu Screen Options", 3);
		var other = MenuScreen(menu, "Menu Screen Other", 30);
		var top = Button<ButtonActionChangeMenuScreen>(main, "Top", 1);
		top.targetMenuScreen = options;
		top.immediate = true;
		Button<ButtonActionChangeMenuScreen>(main, "Bottom", -1).targetMenuScreen = other;
		Button<ButtonActionChangeMenuScreen>(options, "Options Button", 0).targetMenuScreen = other;
		Wake(menu);
		Run(0.2f);
		// With the camera at 0, Point(-1) puts the pointer at 272 - 54.4 = 217.6 px, over Bottom.
		// Placing it there without a "Pointer Y" movement leaves the selection at 0.
		Point(-1);
		Host.Frame(1 / 60f);
		Assert.Equal(0, ScreenScript(main).selectedButton);
		Host.SetAxis("Pointer Y", 1);
		Host.Frame(1 / 60f);
		Assert.Equal(1, ScreenScript(main).selectedButton);
		Host.SetAxis("Pointer Y", 0);
		Point(1);
		// A touch selects whatever button is under the pointer, here Top, even without a pointer
		// movement.
		Host.SetTouchCount(1);
		Host.Frame(1 / 60f);
		Assert.Equal(0, ScreenScript(main).selectedButton);
		Host.SetTouchCount(0);

		// Pressed on the main screen, released on the options screen's button.
		Host.SetMouseButton(0, true);
		// Return confirms Top, which is immediate, so the camera is already at 3. The mouse button
		// was pressed before this, while main was the active screen.
		Key(KeyCode.Return);
		Assert.Equal(3, CameraY);
		Point(3);
		// The release over the options button does not run it, because the press began on another
		// screen.
		Host.SetMouseButton(0, false);
		Run(0.2f);
		// At camera 3, Point(-1) lands at 272 - 4 × 54.4 = 54.4 px, over main's Bottom. Main is no
		// longer active, so clicking there leaves other hidden.
		Point(-1);
		Click();
		Assert.False(other.activeSelf);
		Point(3);
		Click();
		Assert.True(other.activeSelf);
	}

	[Fact]
	public void PointerArrowCompanionCloudsAndRotationFollowTheScreen() {
		var menu = Setup();
		var main = MenuScreen(menu, "Menu Screen Main", 0);
		var operation = MenuScreen(menu, "Menu Screen Operation", -20);
		// The arrow is found by its "ButtonPointer" tag and follows the selected button on a
		// screen with buttonPointer set.
		ScreenScript(main).buttonPointer = true;
		var arrow = new GameObject("Button Pointer");
		arrow.tag = "ButtonPointer";
		arrow.AddComponent<ButtonPointerBehaviour>();
		Button<ButtonActionChangeMenuScreen>(main, "Top", 0);
		var rotate = Button<ButtonActionOperationSelectionRotationChangeMenuScreen>(main, "Rotate", -1);
		rotate.targetMenuScreen = operation;
		var companion = Wake(Make("Companion", main)).AddComponent<MeshRenderer>();
		companion.enabled = false;
		// The companion's renderer starts off and should be on only while Rotate is selected.
		companion.gameObject.AddComponent<EnableIfButtonSelected>().determinantButton = rotate.gameObject;
		Wake(Make("Cloud", main)).tag = "Cloud";
		var cloud = Make("Cloud");
		cloud.tag = "Cloud";
		cloud.AddComponent<MeshRenderer>();
		cloud.AddComponent<CloudBehaviour>();
		var generation = new GameObject("CloudGeneration").AddComponent<CloudGeneration>();
		generation.cloudModel = Host.Prefab(cloud);
		// Together with the one cloud made by hand under main, the generator's population of 3 is
		// what Clouds(main) is checked against.
		generation.cloudPopulation = 3;
		Button<ButtonActionChangeMenuScreen>(operation, "Go", 0);
		operation.AddComponent<AudioSource>();
		operation.AddComponent<MenuScreenOperationSelectionBehaviour>();
		new GameObject("Rotate Around This Point");
		var music = new GameObject("Music");
		music.AddComponent<AudioSource>();
		music.AddComponent<BackgroundMusicPlayer>().audioClips = new AudioClip[0];
		Wake(menu);

		Run(0.6f);
		Assert.Equal(3, Clouds(main));
		Assert.False(companion.enabled);
		// The shape is a unit square (Scene.Button keeps its world scale), so its left edge is at -0.5.
		Assert.Equal(-1.7f, arrow.transform.position.x, 0.05f);
		Assert.Equal(0, arrow.transform.position.y, 0.21f);
		Press(down => Host.SetButton("Down Button", down));
		Run(0.6f);
		Assert.True(companion.enabled);
		Assert.Equal(-1.7f, arrow.transform.position.x, 0.05f);
		Assert.Equal(-1, arrow.transform.position.y, 0.21f);
		float bobbing = arrow.transform.position.y;
		Host.Frame(1 / 60f);
		Assert.NotEqual(bobbing, arrow.transform.position.y);
		Press(down => Host.SetButton("Up Button", down));
		Assert.False(companion.enabled);

		Press(down => Host.SetButton("Down Button", down));
		Key(KeyCode.Return);
		Assert.InRange(CameraY, -19, 0);
		// Right after confirming Rotate, the camera is on its way to -20, the operation screen is
		// turned past 45 degrees, and the three clouds have moved under it.
		Assert.True(operation.transform.rotation.eulerAngles.z > 45);
		Assert.Equal(3, Clouds(operation));
		Run(1);
		Assert.Equal(-20, CameraY, 4);
	}

	[Fact]
	public void KeyBindingsFollowTheLanguageThatAPlayerPrefButtonWrites() {
		// With "jp" stored, the bindings map Confirm to JoystickButton1 and Back to
		// JoystickButton0. Setting the sub-scene target makes the menu open on the language screen
		// at y 10.
		PlayerPrefs.SetString("LanguageCode", "jp");
		var menu = Setup();
		GameManager.instance.SetSubSceneTarget("Menu Screen LanguageSelection");
		var main = MenuScreen(menu, "Menu Screen Main", 0);
		var language = MenuScreen(menu, "Menu Screen LanguageSelection", 10);
		var english = Button<ButtonActionSetPlayerPrefChangeMenuScreen>(language, "English", 0);
		english.playerPrefsKey = "LanguageCode";
		english.newString = "en";
		english.newInt = 1;
		english.savePlayerPref = true;
		english.targetMenuScreen = main;
		ScreenScript(language).backMenuScreen = main;
		ScreenScript(main).backMenuScreen = language;
		var volume = Button<ButtonActionSetPlayerPrefChangeMenuScreen>(main, "Volume", 0);
		volume.playerPrefsKey = "Volume";
		volume.newFloat = 0.5f;
		var level = Button<ButtonActionSetPlayerPrefChangeMenuScreen>(main, "Level", -1);
		level.playerPrefsKey = "Level";
		level.newInt = 2;
		level.newFloat = 0.5f;
		var menuScript = menu.GetComponent<MenuBehaviour>();
		Wake(menu);
		Run(0.2f);
		Assert.Equal(10, CameraY);
		Assert.False(main.activeSelf);

		// Under the jp bindings this is Back, which goes from the language screen to main.
		// JoystickButton1 then confirms Volume.
		Key(KeyCode.JoystickButton0);
		Run(0.2f);
		Key(KeyCode.JoystickButton1);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("Volume", 0));
		// Volume has no savePlayerPref, so the value stays in memory and is never saved.
		Assert.Null(Host.SavedPref("Volume"));
		Assert.Equal(main, menuScript.activeMenuScreen);
		// Back from main goes to the language screen, and confirming English saves "en" and
		// returns to main. From then on JoystickButton0 confirms and JoystickButton1 goes back.
		Key(KeyCode.JoystickButton0);
		Key(KeyCode.JoystickButton1);
		Assert.Equal("en", Host.SavedPref("LanguageCode"));
		Assert.Equal(main, menuScript.activeMenuScreen);
		Press(down => Host.SetButton("Down Button", down));
		Key(KeyCode.JoystickButton0);
		Assert.Equal(2, PlayerPrefs.GetInt("Level", 0));
		// Level has both newInt and newFloat set, but only the int is expected under the key.
		// Reading it as a float gives the default.
		Assert.Equal(-1, PlayerPrefs.GetFloat("Level", -1));
		Key(KeyCode.JoystickButton1);
		Assert.Equal(language, menuScript.activeMenuScreen);
	}
}
