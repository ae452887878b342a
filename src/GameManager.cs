using UnityEngine;

/// <summary>
/// The game's one kept object: it loads scenes, remembers the current level and the menu screen
/// the next scene opens on, and carries a finished level's counts to the results.
/// </summary>
public class GameManager : MonoBehaviour {

	public static GameManager instance;

	public int levelCurrent;
	public int rescuedSnabells;
	public int groupFound;

	private string subSceneTarget = string.Empty;

	void Awake () {
		if (!instance) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else {
			Destroy(gameObject);
		}
	}

	public void SetSubSceneTarget (string subSceneTarget) {
		this.subSceneTarget = subSceneTarget;
	}

	/// <summary>
	/// The target is used once; later calls get string.Empty until a new one is set.
	/// </summary>
	public string UseSubSceneTarget () {
		string target = subSceneTarget;
		subSceneTarget = string.Empty;
		return target;
	}

	public void LoadAnotherScene (string sceneName) {
		// Level scenes are named Level0 to Level3; the number picks the level's tuning.
		if (sceneName.StartsWith("Level"))
			levelCurrent = int.Parse(sceneName.Substring("Level".Length));
		Application.LoadLevel(sceneName);
	}

	public void RestartScene () {
		LoadAnotherScene("Level" + levelCurrent);
	}

	public void GameOver (int rescuedSnabells, int groupFound) {
		this.rescuedSnabells = rescuedSnabells;
		this.groupFound = groupFound;
		LoadAnotherScene("ResultMenu");
	}

	/// <summary>
	/// Maps value linearly from fromMin..fromMax onto toMin..toMax.
	/// </summary>
	public static float MapValueFromRangeToRange (float value, float toMin, float toMax, float fromMin, float fromMax) {
		return toMin + (value - fromMin) / (fromMax - fromMin) * (toMax - toMin);
	}

	public static float MapValueToRange (float value, float min, float max) {
		return MapValueFromRangeToRange(value, min, max, 0, 1);
	}
}
