/*
 * Builds scene objects by hand with Scene's helpers, drives them with frames and simulated key and
 * button presses, and checks the active screen, the music, saved prefs and the level name that
 * Application reports as loaded. Kept recreates the objects carried between scenes and returns the
 * music's AudioSource; Briefing and Store call it before laying out their menus, and Buy wraps
 * Store with a wait and one Return press. Loops call Host.Reset before each pass and rebuild
 * everything they use. GameManager's sub-scene target is read back with UseSubSceneTarget to check
 * which screen the next scene was given.
 */
using UnityEngine;
using UnityEngine.PSM.Services;
using Xunit;

/// <summary>
/// Going to rescue from Menu1, choosing an operation in BriefingMenu, and buying level 3 in IAPMenu.
/// </summary>
public class BriefingStoreTests : Scene {

	// The kept objects and the camera; returns the music's source.
	static AudioSource Kept () {
		// Kept builds the GameManager through Manager first, then the dialog, music player and
		// control manager.
		Manager();
		new GameObject("IAPDialog").AddComponent<IAPDialog>();
		var music = new GameObject("BackgroundMusicPlayer");
		var source = music.AddComponent<AudioSource>();
		music.AddComponent<BackgroundMusicPlayer>().audioClips = new[] { new AudioClip { name = "Briefing" } };
		new GameObject("CustomControlManager").AddComponent<CustomControlManager>();
		MainCamera();
		return source;
	}

	static void Key (KeyCode key) {
		// Press gets the key setter as a callback, which lets it hold the key down and then
		// release it.
		Press(down => Host.SetKey(key, down));
	}

	// The operation selection at y 0 (level buttons, marks that go at IsLevel3Unlocked 0 and 1)
	// and a screen above whose button turns it in.
	static GameObject Briefing (string first) {
		Kept();
		// The fact that passes Menu Screen Operation then has to press Return on Go to reach the
		// selection. The loop passes the selection itself and finds it in place after 0.5 s, so
		// this target picks the screen the menu opens on.
		GameManager.instance.SetSubSceneTarget(first);
		// The pivot is 20 below the selection screen at y 0, so while it turns about this point
		// the screen stays at distance 20, which the first fact checks.
		new GameObject("Rotate Around This Point").transform.position = new Vector3(0, -20, 0);
		GameObject menu = Menu(), screen = MenuScreen(menu, "Menu Screen OperationSelection", 0);
		screen.AddComponent<AudioSource>();
		var operation = screen.AddComponent<MenuScreenOperationSelectionBehaviour>();
		operation.musicName = "Briefing";
		operation.doBob = true;
		ButtonActionChangeScene button = null;
		for (int level = 0; level < 4; level++) {
			// Buttons step down one unit per level, at y 0, -1, -2 and -3. The loop leaves button
			// holding Level3, which three Down presses reach from Level0.
			button = Button<ButtonActionChangeScene>(screen, "Level" + level, -level);
			button.sceneTargetName = "Level" + level;
		}
		// Level 3 is the last button; the lock must clear its sub-screen.
		button.subSceneTarget = "Menu Screen Main";
		button.gameObject.AddComponent<ChangeSceneToIAPMenu>();
		for (int value = 0; value < 2; value++) {
			// A mark is removed when IsLevel3Unlocked equals its equalsTo. With the pref at 1,
			// Mark1 goes and Mark0 stays; with 0 it is the other way round.
			var mark = Wake(Make("Mark" + value, screen)).AddComponent<RemoveIfPlayerPrefEquals>();
			mark.playerPrefToCheck = "IsLevel3Unlocked";
			mark.equalsTo = value;
		}
		// The Operation screen sits at y 10, above the selection, and its Go button's target is
		// the selection screen.
		Button<ButtonActionOperationSelectionRotationChangeMenuScreen>(MenuScreen(menu, "Menu Screen Operation", 10), "Go", 0).targetMenuScreen = screen;
		Wake(menu);
		return screen;
	}

	// The main screen buys from its first button and goes back from its second; the result
	// screens' buttons do nothing.
	static MenuBehaviour Store (string label, string[] labels) {
		Kept();
		GameObject menu = Menu(), main = MenuScreen(menu, "Menu Screen Main", 0);
		var store = main.AddComponent<MenuScreenIAPMainBehaviour>();
		store.labelsAvailable = labels;
		Button<ButtonActionBuyIAP>(main, "Buy", 0).labelToBuy = label;
		Button<ButtonActionRunParentBackMethod>(main, "Back", -1);
		var results = new GameObject[4];
		string[] names = { "Confirmed", "Error", "Aborted", "Communication Error" };
		for (int i = 0; i < 4; i++)
			Button<MeshRenderer>(results[i] = MenuScreen(menu, "Menu Screen " + names[i], 10 + 10 * i), "OK", 0);
		store.menuScreenConfirmed = results[0];
		store.menuScreenError = results[1];
		store.menuScreenAborted = results[2];
		store.menuScreenCommunicationError = results[3];
		Wake(menu);
		return menu.GetComponent<MenuBehaviour>();
	}

	static string Buy (string label, string[] labels) {
		MenuBehaviour menu = Store(label, labels);
		// The 0.2 s wait lets the ticket info arrive; the third fact shows that Return pressed
		// earlier is ignored.
		Run(0.2f);
		Key(KeyCode.Return);
		return menu.activeMenuScreen.name;
	}

	[Fact]
	public void GoingToRescueRunsTheIntroThenLoadsTheBriefing () {
		// Both values of HasPlayedBefore are run because the wait before the scene change differs:
		// 8 s for a first play, 2 s otherwise.
		foreach (int played in new[] { 0, 1 }) {
			Host.Reset();
			PlayerPrefs.SetInt("HasPlayedBefore", played);
			PlayerPrefs.Save();
			PlayerPrefs.SetFloat("SoundVolume", 0.5f);
			AudioSource music = Kept();
			music.Play();
			GameObject menu = Menu(), screen = MenuScreen(menu, "Menu Screen Main", 0), grabber = Make("TabletGrabber");
			var frames = Wake(Make("TabletGrabber Animation", grabber)).AddComponent<SpriteRenderer>();
			var flash = Wake(Make("TabletGrab Flash", grabber)).AddComponent<SpriteRenderer>();
			var sound = grabber.AddComponent<AudioSource>();
			var logic = grabber.AddComponent<TabletGrabberLogic>();
			// timeToSceneChange is 2, matching the 2 s wait used when played is 1.
			logic.enabled = false;
			logic.timeToSceneChange = 2;
			logic.animationSprites = new Sprite[11];
			for (int i = 0; i < 11; i++)
				logic.animationSprites[i] = new Sprite();
			Button<ButtonActionGoToRescue>(screen, "Rescue", 0).tabletGrabber = grabber;
			Wake(menu);
			Wake(grabber);
			// Frames of 1/8 s keep Time.time exact: the intro starts at 0.25 s.
			Host.Frame(0.125f);
			Host.SetKey(KeyCode.Return, true);
			// Run goes in 1/8 s steps to 0.375 s, so the intro has had one step since it started
			// at 0.25 s.
			Run(0.25f, 0.125f);
			Assert.False(menu.GetComponent<MenuBehaviour>().enabled);
			Assert.False(screen.GetComponent<MenuScreenBehaviour>().enabled);
			Assert.False(music.isPlaying);
			Assert.True(sound.isPlaying);
			Assert.Equal(0.5f, sound.volume);
			Assert.Equal(1, Host.SavedPref("HasPlayedBefore"));
			Assert.Same(logic.animationSprites[1], frames.sprite);
			Assert.Equal(0, flash.transform.position.y);
			Run(0.625f, 0.125f);
			Assert.Same(logic.animationSprites[7], frames.sprite);
			Assert.Equal(0.2f * 0.45f / 0.7f, flash.transform.position.y, 5);
			Assert.Equal(1, flash.material.color.a, 5);
			Run(0.5f, 0.125f);
			Assert.Same(logic.animationSprites[10], frames.sprite);
			Assert.Equal(0.2f, flash.transform.position.y, 5);
			Assert.Equal(0, flash.material.color.a, 5);
			float wait = played == 0 ? 8 : 2;
			// The clock stands at 1.5 s here, so this Run reaches wait + 0.125 s, one step before
			// the change; with played 1 that is 2.125 s, and the next Frame reaches 2.25 s = 0.25
			// + 2, when BriefingMenu loads.
			Run(wait - 1.375f, 0.125f);
			Assert.Equal("", Application.loadedLevelName);
			Host.Frame(0.125f);
			Assert.Equal("BriefingMenu", Application.loadedLevelName);
			Assert.Equal("Menu Screen OperationSelection", GameManager.instance.UseSubSceneTarget());
		}
	}

	[Fact]
	public void ChoosingAnOperationShowsItsScreenAndLoadsTheLevel () {
		GameObject screen = Briefing("Menu Screen Operation");
		Run(0.2f);
		Key(KeyCode.Return);
		Assert.Equal("Briefing", BackgroundMusicPlayer.instance.GetAudioClipName());
		Assert.True(BackgroundMusicPlayer.instance.GetComponent<AudioSource>().isPlaying);
		Assert.True(screen.GetComponent<AudioSource>().isPlaying);
		Assert.InRange(screen.transform.rotation.eulerAngles.z, 45, 90);
		// The screen started at y 0 and the pivot is at y -20, so a turn of 45 to 90 degrees keeps
		// it 20 from the pivot.
		Assert.Equal(20, Vector3.Distance(screen.transform.position, new Vector3(0, -20, 0)), 3);
		Run(2);
		// The lower bound of 0.001 leaves out x 0 exactly: the screen is back near its place but
		// not resting at it, with doBob set above.
		Assert.InRange(Mathf.Abs(screen.transform.position.x), 0.001f, 0.006f);
		Assert.Equal(Quaternion.identity, screen.transform.rotation);
		Key(KeyCode.Backspace);
		Assert.Equal("Menu1", Application.loadedLevelName);

		foreach (int unlocked in new[] { 0, 1 }) {
			Host.Reset();
			PlayerPrefs.SetInt("IsLevel3Unlocked", unlocked);
			screen = Briefing("Menu Screen OperationSelection");
			Run(0.5f);
			Assert.InRange(Mathf.Abs(screen.transform.position.x), 0.001f, 0.006f);
			Assert.Equal(unlocked == 1, GameObject.Find("Mark0") != null);
			Assert.Equal(unlocked == 0, GameObject.Find("Mark1") != null);
			for (int i = 0; i < 3; i++)
				Press(down => Host.SetButton("Down Button", down));
			Key(KeyCode.Return);
			// Unlocked, the Level3 button loads its level with its sub-screen and levelCurrent 3.
			// Locked, ChangeSceneToIAPMenu sends it to IAPMenu with the sub-screen cleared and
			// levelCurrent 0 (3 × 0).
			Assert.Equal(unlocked == 1 ? "Level3" : "IAPMenu", Application.loadedLevelName);
			Assert.Equal(unlocked == 1 ? "Menu Screen Main" : "", GameManager.instance.UseSubSceneTarget());
			Assert.Equal(3 * unlocked, GameManager.instance.levelCurrent);
		}
	}

	[Fact]
	public void BuyingLevelThreeUnlocksItOnlyWhenPaid () {
		string[] labels = { "LEVEL3" };
		// Both ways back are tried: the Backspace key, and Down onto the Back button followed by
		// Return.
		foreach (bool backKey in new[] { true, false }) {
			Host.Reset();
			MenuBehaviour menu = Store("LEVEL3", labels);
			// Buy and Back pressed before the ticket info is in do nothing.
			Host.Frame(0.2f);
			Host.SetKey(KeyCode.Return, true);
			Host.SetKey(KeyCode.Backspace, true);
			// Both keys are held across one 0.2 s frame, still before the ticket info is in.
			Host.Frame(0.2f);
			Host.SetKey(KeyCode.Return, false);
			Host.SetKey(KeyCode.Backspace, false);
			Run(0.2f);
			Assert.Equal("Menu Screen Main", menu.activeMenuScreen.name);
			Assert.Equal("", Application.loadedLevelName);
			if (backKey)
				Key(KeyCode.Backspace);
			else {
				Press(down => Host.SetButton("Down Button", down));
				Key(KeyCode.Return);
			}
			Assert.Equal("BriefingMenu", Application.loadedLevelName);
			Assert.Equal("Menu Screen OperationSelection", GameManager.instance.UseSubSceneTarget());
		}

		Host.Reset();
		// Without PayNextPurchase, the stub's TakePayment fails and Purchase finishes with Cancel,
		// and the store shows Aborted with the pref left unset.
		Assert.Equal("Menu Screen Aborted", Buy("LEVEL3", labels));
		Assert.Equal(0, PlayerPrefs.GetInt("IsLevel3Unlocked", 0));
		Host.Reset();
		InAppPurchaseStore.PayNextPurchase();
		Assert.Equal("Menu Screen Confirmed", Buy("LEVEL3", labels));
		Assert.Equal(1, Host.SavedPref("IsLevel3Unlocked"));
		Host.Reset();
		// LEVEL4 is not in the product list, so Purchase finishes with Error before any payment is
		// taken.
		Assert.Equal("Menu Screen Error", Buy("LEVEL4", labels));
		Host.Reset();
		// With no label list, the stub's GetProductInfo throws ArgumentNullException, and the
		// screen expected is Communication Error.
		Assert.Equal("Menu Screen Communication Error", Buy("LEVEL3", null));
	}
}
