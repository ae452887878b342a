/*
 * Checks the startup flow and GameManager by building GameManagerScene's objects by hand and
 * stepping frames until a scene load is recorded. The language pref, the level 3 pref, the tickets
 * granted by the store and the labels passed to InitialSceneChanger choose which scene comes next.
 * Host.Reset clears state between cases, so each Start sees only the prefs and tickets set right
 * before it.
 */
using UnityEngine;
using UnityEngine.PSM.Environment;
using UnityEngine.PSM.Services;
using Xunit;

/// <summary>
/// The first scene, GameManagerScene, and GameManager's rules.
/// </summary>
public class StartupTests : Scene {

	// Builds GameManagerScene as the host would and runs until the scripts load the next scene.
	static string Start (string[] labelsAvailable) {
		Manager();
		new GameObject("IAPDialog").AddComponent<IAPDialog>();
		var music = new GameObject("BackgroundMusicPlayer");
		music.AddComponent<AudioSource>();
		music.AddComponent<BackgroundMusicPlayer>();
		new GameObject("CustomControlManager").AddComponent<CustomControlManager>();
		new GameObject("InitialSceneChanger").AddComponent<InitialSceneChanger>().labelsAvailable = labelsAvailable;
		// Stops at the first recorded load, or after ten frames so a flow that never loads a scene
		// still ends.
		for (int frame = 0; frame < 10 && Application.loadedLevelName == ""; frame++)
			Host.Frame(1 / 60f);
		return Application.loadedLevelName;
	}

	[Fact]
	public void FirstSceneAsksTheStoreAndMovesOn () {
		// With no language saved, startup goes to language selection and leaves the menu a
		// sub-scene target; the store is asked, but without a ticket level 3 stays locked.
		Assert.Equal("InitialLanguageSelection", Start(new[] {"LEVEL3"}));
		Assert.Equal("Menu Screen LanguageSelection", GameManager.instance.UseSubSceneTarget());
		Assert.True(IAPDialog.instance.dialog.IsTicketInfoComplete);
		Assert.Equal(0, PlayerPrefs.GetInt("IsLevel3Unlocked", 0));

		Host.Reset();
		PlayerPrefs.SetString("LanguageCode", "en");
		Assert.Equal("WeltatixLogo", Start(new[] {"LEVEL3"}));

		Host.Reset();
		PlayerPrefs.SetString("LanguageCode", "en");
		PlayerPrefs.SetInt("IsLevel3Unlocked", 1);
		// A saved unlock leaves the dialog in state None.
		Assert.Equal("WeltatixLogo", Start(new[] {"LEVEL3"}));
		Assert.Equal(CommonDialogState.None, IAPDialog.instance.dialog.State);

		Host.Reset();
		InAppPurchaseStore.GrantTicket("LEVEL3");
		Assert.Equal("InitialLanguageSelection", Start(new[] {"LEVEL3"}));
		// A granted LEVEL3 ticket is saved as IsLevel3Unlocked 1.
		Assert.Equal(1, Host.SavedPref("IsLevel3Unlocked"));

		Host.Reset();
		Assert.Equal("InitialLanguageSelection", Start(null));
		// With no labels the product info is never completed.
		Assert.False(IAPDialog.instance.dialog.IsProductInfoComplete);
	}

	[Fact]
	public void GameManagerLoadsScenesAndKeepsCounts () {
		GameManager manager = Manager();
		GameManager copy = Manager();
		manager.SetSubSceneTarget("Menu Screen Main");
		Assert.Equal("Menu Screen Main", manager.UseSubSceneTarget());
		// UseSubSceneTarget hands the target out once, then returns empty.
		Assert.Equal(string.Empty, manager.UseSubSceneTarget());

		manager.LoadAnotherScene("Level2");
		Host.Frame(1 / 60f);
		// After the load only the first manager is left; the copy is destroyed and the instance
		// stays the same.
		Assert.True(copy == null);
		Assert.Same(manager, GameManager.instance);
		Assert.Equal(2, manager.levelCurrent);
		Assert.Equal("Level2", Application.loadedLevelName);

		manager.GameOver(7, 2);
		Host.Frame(1 / 60f);
		Assert.Equal(new[] {7, 2}, new[] {manager.rescuedSnabells, manager.groupFound});
		Assert.Equal("ResultMenu", Application.loadedLevelName);
		// GameOver stores the counts and opens ResultMenu while keeping levelCurrent, which
		// RestartScene uses to reload Level2.
		Assert.Equal(2, manager.levelCurrent);

		var sceneObject = new GameObject("Results");
		manager.RestartScene();
		Host.Frame(1 / 60f);
		Assert.True(sceneObject == null);
		Assert.Equal(("Level2", 2), (Application.loadedLevelName, manager.levelCurrent));

		// 5 lies halfway through its range, so it maps to 50, the middle of the other; 0.25 of the
		// way from -4 to 4 is -2.
		Assert.Equal(50f, GameManager.MapValueFromRangeToRange(5, 0, 100, 0, 10), 4);
		Assert.Equal(-2f, GameManager.MapValueToRange(0.25f, -4, 4), 4);
	}
}
