using UnityEngine;

/// <summary>
/// Keeps the main camera at the wanted aspect ratio by letterboxing or pillarboxing its rect, and
/// reports the visible area's size and the pointer's position inside it.
/// </summary>
public class AspectUtility : MonoBehaviour {

	// The handheld's 960 x 544 screen, which PlatformSettings lays the game out for.
	public float wantedAspectRatio = 960f / 544f;
	private static float aspectRatio = 960f / 544f;

	void Awake () {
		aspectRatio = wantedAspectRatio;
		SetCamera();
	}

	public static void SetCamera () {
		float screenAspectRatio = (float)Screen.width / Screen.height;
		if (screenAspectRatio > aspectRatio) {
			float visibleWidth = aspectRatio / screenAspectRatio;
			Camera.main.rect = new Rect((1f - visibleWidth) / 2f, 0, visibleWidth, 1);
		}
		else {
			float visibleHeight = screenAspectRatio / aspectRatio;
			Camera.main.rect = new Rect(0, (1f - visibleHeight) / 2f, 1, visibleHeight);
		}
	}

	public static int screenWidth {
		get { return (int)(Screen.width * Camera.main.rect.width); }
	}

	public static int screenHeight {
		get { return (int)(Screen.height * Camera.main.rect.height); }
	}

	public static Vector3 mousePosition {
		get { return Input.mousePosition - new Vector3(Camera.main.rect.x * Screen.width, Camera.main.rect.y * Screen.height, 0); }
	}
}
