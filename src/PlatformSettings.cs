/*
 * Holds static layout values that scale an 800 by 544 design resolution to the screen height
 * reported by AspectUtility. Start computes the scale once, then checks every second for a
 * resolution change, asks AspectUtility to reset the camera when one is found, and recomputes the
 * scale. The static Map methods convert positions through GameManager's range helpers, using
 * ranges centred on zero in world units at pixelsPerUnit, so they rely on targetScale being
 * current.
 */
using UnityEngine;

public class PlatformSettings : MonoBehaviour {
	/// <summary>
	/// These are the design size in pixels; playAreaWidth and playAreaHeight are recomputed from
	/// them times targetScale, so their starting values hold only until the first
	/// UpdateTargetScale.
	/// </summary>
	public static float playAreaTargetWidth = 800.0f;
	public static float playAreaTargetHeight = 544.0f;
	
	public static float playAreaWidth = 800.0f;
	public static float playAreaHeight = 554.0f;
	public static float screenTargetHeight = 544.0f;
	
	public static float pixelsPerUnit = 100.0f;
	
	public static float targetScale = 1.0f;
	
	int lastScreenWidth;
	int lastScreenHeight;
	
	// Use this for initialization
	void Start () {
		UpdateTargetScale();
		
		// The first check runs after one second and then every second after that; OnDestroy
		// cancels it.
		InvokeRepeating("CheckForScreenResize",1,1);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Compares against the size seen one second earlier; both fields start at 0, so the first
	/// check normally calls SetCamera.
	/// </summary>
	void CheckForScreenResize() {
		if (lastScreenWidth != Screen.width || lastScreenHeight != Screen.height) {
			AspectUtility.SetCamera();
		}
		lastScreenWidth = Screen.width;
		lastScreenHeight = Screen.height;
		
		UpdateTargetScale();
	}
	
	void UpdateTargetScale () {
		
		// Example: a screen height of 1088 from AspectUtility gives a targetScale of 2, so the
		// play area becomes 1600 by 1088.
		targetScale = AspectUtility.screenHeight / screenTargetHeight;
		
		playAreaWidth = playAreaTargetWidth * targetScale;
		playAreaHeight = playAreaTargetHeight * targetScale;
	}
	
	/// <summary>
	/// This is the visible width in design pixels; at a width of 1920 and a targetScale of 2 it is
	/// 960.
	/// </summary>
	static float GetScreenTargetWidth () {
		return AspectUtility.screenWidth / targetScale;
	}
	
	void OnDestroy () {
		if (IsInvoking("CheckForScreenResize")) {
			CancelInvoke("CheckForScreenResize");
		}
	}
	
	public static float MapTargetPixPosXToScreenPosX(float targetPixPosX) {
		// The world range reaches half the visible design width divided by pixelsPerUnit on each
		// side of zero; at a design width of 960 it spans -4.8 to 4.8 and is mapped against 0 to
		// 960.
		return GameManager.MapValueFromRangeToRange (targetPixPosX,-(AspectUtility.screenWidth / 2f / targetScale)/pixelsPerUnit,AspectUtility.screenWidth / 2f / targetScale/pixelsPerUnit,0,GetScreenTargetWidth());
	}
	
	public static float MapTargetPixPosYToScreenPosY(float targetPixPosY) {
		return GameManager.MapValueFromRangeToRange (targetPixPosY,-(AspectUtility.screenHeight / 2f / targetScale)/pixelsPerUnit,AspectUtility.screenHeight / 2f / targetScale/pixelsPerUnit,0,screenTargetHeight);
	}
	
	public static float MapXValueToScreenPosX (float xValue) {
		return GameManager.MapValueFromRangeToRange (xValue,-(AspectUtility.screenWidth / 2f / targetScale)/pixelsPerUnit,AspectUtility.screenWidth / 2f / targetScale/pixelsPerUnit,0,1);
	}
	
	public static float MapYValueToScreenPosY (float yValue) {
		return GameManager.MapValueFromRangeToRange (yValue,-(AspectUtility.screenHeight / 2f / targetScale)/pixelsPerUnit,AspectUtility.screenHeight / 2f / targetScale/pixelsPerUnit,0,1);
	}
	

	public static float MapXValueToScreenPosXPadding (float xValue, float padding) {
		// Padding, in world units, shrinks the range on both sides; a padding of 0.5 in the 4.8
		// example narrows it to -4.3 to 4.3.
		return GameManager.MapValueFromRangeToRange (xValue,-(AspectUtility.screenWidth / 2f / targetScale)/pixelsPerUnit+padding,AspectUtility.screenWidth / 2f / targetScale/pixelsPerUnit-padding,0,1);
	}
	
	public static float MapYValueToScreenPosYPadding (float yValue, float padding) {
		return GameManager.MapValueFromRangeToRange (yValue,-(AspectUtility.screenHeight / 2f / targetScale)/pixelsPerUnit+padding,AspectUtility.screenHeight / 2f / targetScale/pixelsPerUnit-padding,0,1);
	}

	public static Vector3 MapValuesToScreenPosPadding (float xValue, float yValue, float padding) {
		return new Vector3 (GameManager.MapValueToRange (xValue,-(AspectUtility.screenWidth / 2f / targetScale)/pixelsPerUnit+padding,(AspectUtility.screenWidth / 2f / targetScale)/pixelsPerUnit-padding),
		                    GameManager.MapValueToRange (yValue,-(AspectUtility.screenHeight / 2f / targetScale)/pixelsPerUnit+padding,AspectUtility.screenHeight / 2f / targetScale/pixelsPerUnit-padding));
	}

	public static Vector3 MapValuesToScreenPosInPlayAreaPadding (float xValue, float yValue, float padding) {
		// Horizontally, the range ends playAreaTargetWidth design pixels in from the left edge, so
		// it covers a play area on the left of the screen (for example -4.8 to 3.2 before
		// padding); vertically, the lower bound is raised by one more world unit.
		return new Vector3 (GameManager.MapValueToRange (xValue,-((AspectUtility.screenWidth / 2f / targetScale))/pixelsPerUnit+padding,(-((AspectUtility.screenWidth / 2f / targetScale)-playAreaTargetWidth)/pixelsPerUnit-padding)),
		                    GameManager.MapValueToRange (yValue,-(AspectUtility.screenHeight / 2f / targetScale)/pixelsPerUnit+padding+1,AspectUtility.screenHeight / 2f / targetScale/pixelsPerUnit-padding));
	}


}
