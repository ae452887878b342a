using UnityEngine;

/// <summary>
/// The start: does the host's part for the first scene, GameManagerScene, and no more. It builds
/// the scene's objects, runs frames until the scripts load the next scene, and prints it.
/// </summary>
static class Program {
	static void Main () {
		new GameObject("GameManager").AddComponent<GameManager>();
		new GameObject("IAPDialog").AddComponent<IAPDialog>();
		GameObject music = new GameObject("BackgroundMusicPlayer");
		music.AddComponent<AudioSource>();
		music.AddComponent<BackgroundMusicPlayer>();
		new GameObject("CustomControlManager").AddComponent<CustomControlManager>();
		new GameObject("InitialSceneChanger").AddComponent<InitialSceneChanger>().labelsAvailable = new string[] {"LEVEL3"};

		for (int frame = 0; frame < 600 && Application.loadedLevelName == ""; frame++)
			Host.Frame(1 / 60f);

		System.Console.WriteLine("Loaded scene: " + Application.loadedLevelName);
		System.Console.WriteLine("Sub-screen target: " + GameManager.instance.UseSubSceneTarget());
	}
}
