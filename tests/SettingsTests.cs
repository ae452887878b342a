/*
 * Seven tests that cover first start, the logo screen, translated texts, the volume bar,
 * background music, data reset and localised links. MenuScene builds a manager aimed at one
 * screen, a control manager, a camera and that screen under an inactive menu root. The test adds
 * buttons to the screen, and Open wakes the root. Music builds an inactive music player, sets its
 * fields and wakes it, so the player's start-up sees them.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// First start, logo, translated texts and the settings: language choice, volume bars, music across
/// scenes, reset and the share link.
/// </summary>
public class SettingsTests : Scene {

	// A menu scene opening on the named screen; the test adds buttons, then Open wakes it.
	static GameObject MenuScene (string screenName = "Menu Screen Main") {
		// The sub-scene target names the same screen that is built below, so the menu opens on it.
		Manager().SetSubSceneTarget(screenName);
		new GameObject("CustomControlManager").AddComponent<CustomControlManager>();
		MainCamera();
		return MenuScreen(Menu(), screenName, 0);
	}

	/// <summary>
	/// The screen's parent is the menu root from Menu(). Run(0.2f) advances twelve frames of 1/60
	/// s.
	/// </summary>
	static void Open (GameObject screen) {
		Wake(screen.transform.parent.gameObject);
		Run(0.2f);
	}

	static void Confirm () {
		Press(down => Host.SetKey(KeyCode.Return, down));
	}

	/// <summary>
	/// The test builds a bare clip with only a name. In the music test, PlayAudioClip and
	/// PlayAnotherAudioClipAndSeekTime find clips by this name.
	/// </summary>
	static AudioClip Clip (string name) {
		return new AudioClip { name = name };
	}

	static AudioSource Music (AudioClip clip, float startSeekTime = 0, bool stopAudioAtSceneStart = false) {
		var go = Make("BackgroundMusicPlayer");
		var source = go.AddComponent<AudioSource>();
		var player = go.AddComponent<BackgroundMusicPlayer>();
		player.playThisAudioClipAtSceneStart = clip;
		player.startSeekTime = startSeekTime;
		player.stopAudioAtSceneStart = stopAudioAtSceneStart;
		Wake(go);
		return source;
	}

	/// <summary>
	/// Builds "en" at y 0 and "jp" at y -1. Each button stores and saves LanguageCode, then loads
	/// the logo scene.
	/// </summary>
	static GameObject LanguageScene () {
		GameObject screen = MenuScene("Menu Screen LanguageSelection");
		screen.AddComponent<MenuScreenInternationalBehaviour>().menuScreenLanguageSelection = screen;
		string[] codes = { "en", "jp" };
		for (int i = 0; i < 2; i++) {
			var button = Button<ButtonActionSetPlayerPrefChangeScene>(screen, codes[i], -i);
			button.playerPrefsKey = "LanguageCode";
			button.newString = codes[i];
			button.savePlayerPref = true;
			button.sceneTargetName = "WeltatixLogo";
		}
		Open(screen);
		return screen;
	}

	[Fact]
	public void LanguageChoiceStoresTheLanguageAndMovesOnToTheLogo () {
		LanguageScene();
		Assert.Equal("", Application.loadedLevelName);
		// Down selects "jp", and JoystickButton1 confirms it before any language is stored.
		Press(down => Host.SetButton("Down Button", down));
		Press(down => Host.SetKey(KeyCode.JoystickButton1, down));
		Assert.Equal("jp", Host.SavedPref("LanguageCode"));
		Assert.Equal(KeyCode.JoystickButton1, CustomControlManager.keyCodesPrimary["Confirm Button"]);
		Assert.Equal(KeyCode.JoystickButton0, CustomControlManager.keyCodesPrimary["Back Button"]);
		Assert.Equal("WeltatixLogo", Application.loadedLevelName);

		// With a language already stored, the language scene moves on to the logo by itself, with
		// no input.
		Host.Reset();
		PlayerPrefs.SetString("LanguageCode", "en");
		LanguageScene();
		Assert.Equal("WeltatixLogo", Application.loadedLevelName);
	}

	static void Logo () {
		Host.Reset();
		Manager();
		new GameObject("Logo").AddComponent<LogoScreenLogic>();
	}

	[Fact]
	public void LogoMovesOnAfterItsRestTimeOrOnAKeyOrMouseRelease () {
		Logo();
		// The logo is still shown at 1.4 s and gone by 1.6 s.
		Run(1.4f);
		Assert.Equal("", Application.loadedLevelName);
		Run(0.2f);
		Assert.Equal("Menu1", Application.loadedLevelName);

		Logo();
		// Holding Space does not move on, even past the rest time. Only its release does, within
		// one frame.
		Host.SetKey(KeyCode.Space, true);
		Run(1);
		Assert.Equal("", Application.loadedLevelName);
		Host.SetKey(KeyCode.Space, false);
		Host.Frame(1 / 60f);
		Assert.Equal("Menu1", Application.loadedLevelName);

		// While a touch is down only the mouse release moves on.
		Logo();
		Host.SetTouchCount(1);
		Press(down => Host.SetMouseButton(0, down));
		Assert.Equal("Menu1", Application.loadedLevelName);
	}

	[Fact]
	public void TranslatorsShowTheStoredLanguageWhenEnabled () {
		// The stored Level is 2. The title turns it one-based (3), while the score uses it as it
		// is (2). The button inserts its fixed 7 into the XXX of the chosen string.
		PlayerPrefs.SetInt("Level", 2);
		var model = Make("Shadow Model");
		model.AddComponent<TextMesh>();
		model.AddComponent<MeshRenderer>();
		Host.Prefab(model);
		var texts = Make("Texts");
		var title = Part(texts, "Title").AddComponent<TextMesh>();
		title.gameObject.AddComponent<ShadowTextBehaviour>().shadowTextModel = model;
		var titleTranslator = title.gameObject.AddComponent<TextMeshTranslator>();
		titleTranslator.translatedStrings = new[] { "Level XXX", "Reberu XXX" };
		titleTranslator.playerPrefIntKey = "Level";
		titleTranslator.zeroBasedPlayerPrefToOneBased = true;
		var button = Part(texts, "Button").AddComponent<ButtonTranslator>();
		button.translatedStrings = new[] { "Play XXX", "Purei XXX" };
		button.insertInt = 7;
		// A ButtonTranslator writes into the "Button Text" child, not into its own object.
		var buttonText = Part(button.gameObject, "Button Text").AddComponent<TextMesh>();
		var score = Part(texts, "Score");
		var scoreText = score.AddComponent<GUIText>();
		var scoreTranslator = score.AddComponent<GUITextTranslator>();
		scoreTranslator.translatedStrings = new[] { "Score XXX", "Sukoa XXX" };
		scoreTranslator.playerPrefIntKey = "Level";
		var english = new Sprite();
		var japanese = new Sprite();
		var flag = Part(texts, "Flag").AddComponent<SpriteRenderer>();
		flag.gameObject.AddComponent<SpriteLocalisor>().localisedSprites = new[] { english, japanese };
		var logo = Part(texts, "Logo").AddComponent<SpriteRenderer>();
		logo.gameObject.AddComponent<SpriteLocalisor>().localisedSprites = new[] { english };
		Wake(texts);
		Host.Frame(1 / 60f);
		Assert.Equal("Level 3", title.text);
		Assert.Equal("Play 7", buttonText.text);
		Assert.Equal("Score 2", scoreText.text);
		// With no language stored, the first sprite and the first string are used.
		Assert.Same(english, flag.sprite);

		PlayerPrefs.SetString("LanguageCode", "jp");
		// Turning the texts off and on again re-runs the translators, which now read "jp" and pick
		// the second entry of each array.
		texts.SetActive(false);
		texts.SetActive(true);
		Assert.Equal("Reberu 3", title.text);
		// The shadow is refreshed before XXX is filled, so only its translation is checked.
		Assert.StartsWith("Reberu", title.transform.GetChild(0).GetComponent<TextMesh>().text);
		Assert.Equal("Purei 7", buttonText.text);
		Assert.Equal("Sukoa 2", scoreText.text);
		Assert.Same(japanese, flag.sprite);
		// The logo has only one sprite, so it stays English under "jp".
		Assert.Same(english, logo.sprite);
	}

	[Fact]
	public void VolumeBarStepsWithButtonsStickAndPointer () {
		AudioSource music = Music(Clip("Menu"));
		GameObject screen = MenuScene();
		var button = Button<ButtonValueBarController>(screen, "Music Volume", 0);
		button.playerPrefValueKey = "MusicVolume";
		// At scale 1 the child scales are world sizes: the shape is 4 wide, the highlight 0.2 and
		// the full bar 3.
		button.transform.localScale = Vector3.one;
		button.transform.Find("Button Shape").localScale = new Vector3(4, 1, 1);
		button.transform.Find("Button Highlight").localScale = new Vector3(0.2f, 1, 1);
		var bar = Part(button.gameObject, "Button Value Bar").transform;
		bar.localScale = new Vector3(3, 0.5f, 1);
		Open(screen);
		void Check (float value) {
			Assert.Equal(value, PlayerPrefs.GetFloat("MusicVolume", 0), 3);
			Assert.Equal(value, music.volume, 3);
			// The bar's width is 3 × value and its left edge is its centre minus 1.5 × value. For
			// example, at 0.7 it is 2.1 wide with its centre at -1.805 + 1.05 = -0.755.
			Assert.Equal(3 * value, bar.localScale.x, 3);
			// The left edge stays just after the highlight.
			Assert.Equal(-1.805f, bar.position.x - 1.5f * value, 3);
		}
		Check(1);
		// The value is already at 1, so Right leaves it there.
		Press(down => Host.SetButton("Right Button", down));
		Check(1);
		// Holding Left for 0.6 s gives three steps of 0.1, from 1 down to 0.7.
		Host.SetButton("Left Button", true);
		Run(0.6f);
		Host.SetButton("Left Button", false);
		Run(0.5f);
		Check(0.7f);
		// A short tilt of -0.7 gives one step, from 0.7 to 0.6.
		Host.SetAxis("Horizontal", -0.7f);
		Run(0.1f);
		Host.SetAxis("Horizontal", 0);
		Run(0.5f);
		Check(0.6f);
		// This puts the pointer 0.3 units left of the button's centre (0.3 × 54.4 px), on the bar.
		// A click there sets the value to 0.5.
		Host.SetMousePosition(new Vector3(480 - 0.3f * 54.4f, 272, 0));
		Press(down => Host.SetMouseButton(0, down));
		Check(0.5f);
	}

	[Fact]
	public void MusicPlayerIsKeptAndLaterCopiesHandOverTheirClip () {
		AudioClip menu = Clip("Menu"), level = Clip("Level");
		PlayerPrefs.SetFloat("MusicVolume", 0.4f);
		// The player starts at the stored MusicVolume of 0.4 and keeps playing after the scene
		// load below.
		AudioSource source = Music(menu);
		BackgroundMusicPlayer player = source.GetComponent<BackgroundMusicPlayer>();
		player.audioClips = new[] { menu, level };
		Manager().LoadAnotherScene("Menu1");
		Run(0.1f);
		Assert.True(source.isPlaying);
		Assert.Equal(0.4f, source.volume);

		// The clip has played 12 s: the same clip goes on, another starts at its seek time.
		source.time = 12;
		// A second player with the same clip does not restart it: the time stays 12. A player with
		// another clip hands that clip over, seeks to 3 and keeps playing.
		AudioSource copy = Music(menu);
		Host.Frame(1 / 60f);
		Assert.Equal(12, source.time);
		Music(level, 3);
		Host.Frame(1 / 60f);
		Assert.Same(level, source.clip);
		Assert.Equal(3, source.time);
		Assert.True(source.isPlaying);
		// A player with stopAudioAtSceneStart stops the music. The earlier copy has been
		// destroyed, and == is used because Unity objects compare equal to null once destroyed.
		Music(null, 0, true);
		Host.Frame(1 / 60f);
		Assert.False(source.isPlaying);
		Assert.True(copy == null);
		Assert.Same(player, BackgroundMusicPlayer.instance);

		PlayerPrefs.SetFloat("MusicVolume", 0.8f);
		// PlayAudioClip reads MusicVolume again, so the new value of 0.8 applies.
		player.PlayAudioClip("Menu");
		Assert.Same(menu, source.clip);
		Assert.True(source.isPlaying);
		Assert.Equal(0.8f, source.volume);
		// Menu is already playing, so the call keeps the current time of 3. Switching to Level
		// seeks to 5.
		player.PlayAnotherAudioClipAndSeekTime("Menu", 5);
		Assert.Equal(3, source.time);
		player.PlayAnotherAudioClipAndSeekTime("Level", 5);
		Assert.Same(level, source.clip);
		Assert.Equal(5, source.time);
	}

	[Fact]
	public void ResetRestoresSettingsAndRecordsThenRestarts () {
		PlayerPrefs.SetFloat("MusicVolume", 0.2f);
		PlayerPrefs.SetFloat("SoundVolume", 0.3f);
		PlayerPrefs.SetInt("HasPlayedBefore", 1);
		PlayerPrefs.SetString("LanguageCode", "jp");
		// Stores a record and a found flag for levels 0 to 3 under the names the reset is checked
		// against below.
		for (int level = 0; level < 4; level++) {
			PlayerPrefs.SetInt("Level" + level + ".0Place0", 5);
			PlayerPrefs.SetInt("Level" + level + ".0Place0GroupFound", 1);
		}
		AudioSource music = Music(Clip("Menu"));
		GameObject screen = MenuScene();
		Button<ButtonActionResetDataChangeMenuScreen>(screen, "Reset", 0);
		Open(screen);
		Confirm();
		// The reset saves both volumes as 1 and HasPlayedBefore as 0, removes LanguageCode
		// entirely and zeroes each level record. It also sets the music volume to 1 and loads
		// "GameManagerScene".
		Assert.Equal(1f, Host.SavedPref("MusicVolume"));
		Assert.Equal(1f, Host.SavedPref("SoundVolume"));
		Assert.Equal(0, Host.SavedPref("HasPlayedBefore"));
		Assert.Null(Host.SavedPref("LanguageCode"));
		for (int level = 0; level < 4; level++) {
			Assert.Equal(0, Host.SavedPref("Level" + level + ".0Place0"));
			Assert.Equal(0, Host.SavedPref("Level" + level + ".0Place0GroupFound"));
		}
		Assert.Equal(1, music.volume);
		Assert.Equal("GameManagerScene", Application.loadedLevelName);
	}

	[Fact]
	public void ShareLinkOpensTheAddressOfTheStoredLanguage () {
		PlayerPrefs.SetInt("Score", 42);
		PlayerPrefs.SetString("LanguageCode", "jp");
		GameObject screen = MenuScene();
		var links = new[] {
			Button<ButtonActionOpenURL>(screen, "Share", 0),
			Button<ButtonActionOpenURL>(screen, "Tweet", -1),
			Button<ButtonActionOpenURL>(screen, "Like", -2),
		};
		// Share takes the Japanese address and fills XXX with the stored Score of 42.
		links[0].playerPrefIntKey = "Score";
		links[0].localisedURLs = new[] { "https://en/XXX", "https://jp/XXX" };
		links[1].insertInt = 7;
		// Tweet's Japanese entry is empty, so the English one is used, filled with its fixed 7.
		links[1].localisedURLs = new[] { "https://en/XXX", "" };
		// Like has only an English entry, and that entry is opened even under "jp".
		links[2].localisedURLs = new[] { "https://en/like" };
		Open(screen);
		Confirm();
		Assert.Equal("https://jp/42", Host.openedURL);
		Press(down => Host.SetButton("Down Button", down));
		Confirm();
		Assert.Equal("https://en/7", Host.openedURL);
		Press(down => Host.SetButton("Down Button", down));
		Confirm();
		Assert.Equal("https://en/like", Host.openedURL);
	}
}
