/*
 * Builds each small scene behaviour on objects made with Scene's helpers, wakes them and steps the
 * Host clock with Run or Host.Frame, then checks the transforms, sprites, renderers and children
 * that result. Setup order matters: fields and companion components are set before Wake, and the
 * clouds, shadows and test box need a main camera, a prefab or settings objects to exist first.
 * Two local helpers compare vectors within 1e-3 and check the rect and matrix of a drawn GUI
 * texture.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The small scene behaviours (alarm light, spinner, sprite animator, rolling text, clouds, removers,
/// test box), the text shadows and the GUI line helper, each on objects built as a scene holds them.
/// </summary>
public class SmallBehaviourTests : Scene {
	static readonly Color red = new Color(1, 0, 0);

	/// <summary>
	/// Compares by distance rather than Equals, so rounding from rotations and matrix products
	/// below 0.001 passes.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) {
		Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);
	}

	[Fact]
	public void AlarmLightTurnsTheBeamOnceASecondAndFadesItAgainstTheUnlitCircle() {
		var alarm = Make("Alarm Light");
		alarm.AddComponent<AlarmLightBehaviour>();
		var beam = Part(alarm, "Alarm Beam");
		var circle = Part(alarm, "Alarm Unlit Circle");
		Wake(alarm);
		// A quarter of the once-a-second cycle: the beam has turned 90 degrees clockwise to 270,
		// and the circle's alpha is one minus the beam's (0.2929 = 1 - 0.7071).
		Run(0.25f);
		Assert.Equal(270, beam.transform.rotation.eulerAngles.z, 2);
		Assert.Equal(0.7071f, beam.renderer.material.color.a, 3);
		Assert.Equal(0.2929f, circle.renderer.material.color.a, 3);
	}

	[Fact]
	public void SpinAroundStartsAQuarterTurnClockwiseAndKeepsTurningClockwise() {
		var spinner = Make("Spinner");
		var spin = spinner.AddComponent<SpinAround>();
		spin.spinAroundX = spin.spinAroundY = 1;
		spin.turnSpeed = 90;
		spinner.transform.position = new Vector3(2, 1, 3);
		Wake(spinner);
		Host.Frame(0);
		// Centred on (1, 1), the start (2, 1, 3) is one unit to the right; a zero-length first
		// frame already sets it a quarter turn clockwise, below the centre.
		Near(new Vector3(1, 0, 3), spinner.transform.position);
		Run(1);
		// 90 per second for one second is another quarter turn clockwise, to the left of the
		// centre, and the object's own z rotation reads 180.
		Near(new Vector3(0, 1, 3), spinner.transform.position);
		Assert.Equal(180, spinner.transform.rotation.eulerAngles.z, 2);
	}

	[Fact]
	public void SpriteSwapAnimatorLoopsItsFramesOnTheGlobalClock() {
		var frames = new[] { new Sprite(), new Sprite(), new Sprite() };
		SpriteRenderer Animator() {
			var go = Make("Animated");
			var animator = go.AddComponent<SpriteSwapAnimator>();
			animator.frames = frames;
			animator.framesPerSecond = 4;
			go.AddComponent<SpriteRenderer>();
			return Wake(go).GetComponent<SpriteRenderer>();
		}
		// At 4 frames per second each sprite lasts 0.25 s: after 0.3 s floor(1.2) gives frame 1.
		var first = Animator();
		Host.Frame(0.3f);
		Assert.Same(frames[1], first.sprite);
		// Made 0.3 s later, yet after the next frame it shows the same sprite as the first, so the
		// index comes from total time and not from each animator's own start.
		var late = Animator();
		Host.Frame(0.3f);
		Assert.Same(frames[2], first.sprite);
		Assert.Same(frames[2], late.sprite);
		// At 0.8 s, floor(3.2) = 3 wraps to frame 0 of the three.
		Host.Frame(0.2f);
		Assert.Same(frames[0], first.sprite);
	}

	[Fact]
	public void RollingTextScrollsUpAndGoesBackToItsStartHeightWhenEnabledAgain() {
		var text = Make("Credits");
		text.AddComponent<RollingTextMeshBehaviour>().speedY = 2;
		text.transform.position = new Vector3(1, -3, 0);
		Wake(text);
		Run(1);
		// Two units per second for one second lifts y from -3 to -1; x and z stay put.
		Near(new Vector3(1, -1, 0), text.transform.position);
		text.SetActive(false);
		text.SetActive(true);
		// Disabling and enabling alone puts it back at the height it had when first woken.
		Near(new Vector3(1, -3, 0), text.transform.position);
	}

	[Fact]
	public void CloudsSpawnPastTheRightEdgeAndDriftLeftUntilPastDestroyX() {
		MainCamera().transform.position = new Vector3(3, 1, -10);
		var model = Make("Cloud");
		model.tag = "Cloud";
		model.transform.localScale = new Vector3(2, 1, 1);
		model.AddComponent<MeshRenderer>();
		model.AddComponent<CloudBehaviour>();
		Host.Prefab(model);
		var generator = Make("CloudGeneration");
		var generation = generator.AddComponent<CloudGeneration>();
		generation.cloudModel = model;
		generation.cloudsPerSecond = 2;
		var drifter = Make("Drifter");
		var drift = drifter.AddComponent<CloudBehaviour>();
		drift.speedX = -5;
		drift.destroyX = -1;
		Wake(generator);
		Wake(drifter);
		// A rate of 0, for a generator that only fills menu screens, spawns nothing.
		Wake(Make("Still")).AddComponent<CloudGeneration>().cloudModel = model;
		Host.Frame(0.01f);
		// After 0.01 s at speedX -5 the drifter sits at x -0.05, not yet past destroyX -1.
		Near(new Vector3(-0.05f, 0, 0), drifter.transform.position);
		var cloud = GameObject.FindWithTag("Cloud").transform;
		float speed = cloud.GetComponent<CloudBehaviour>().speedX;
		// Spawned clouds get a speed between -1.5 and -0.5, and their scale is the model's (2, 1,
		// 1) times that speed's size.
		Assert.InRange(speed, -1.5f, -0.5f);
		Near(new Vector3(2, 1, 1) * -speed, cloud.localScale);
		// The camera's right edge is 4.8 units off its centre, the cloud 1 unit wide each side, and
		// the spawn's first draw from the Random that Scene seeded is the offset of up to 5 past it.
		UnityEngine.Random.InitState(1);
		Assert.Equal(3 + 4.8f + 1 + UnityEngine.Random.value * 5, cloud.position.x, 3);
		Assert.InRange(cloud.position.y, 1 - 2.72f, 1 + 2.72f);
		Host.Frame(0.7f);
		// With two clouds per second, 0.71 s in total leaves two clouds; the drifter, now at
		// -3.55, is past destroyX and gone.
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Cloud").Length);
		Assert.False(drifter);
	}

	/// <summary>
	/// Names the object after the pref it checks, so each remover in the test can be told apart.
	/// </summary>
	static GameObject Remover(string pref, int equalsTo) {
		var go = Make(pref);
		var remover = go.AddComponent<RemoveIfPlayerPrefEquals>();
		remover.playerPrefToCheck = pref;
		remover.equalsTo = equalsTo;
		return Wake(go);
	}

	[Fact]
	public void RemoversTakeAwayTheirMeshTheirObjectOrTheObjectWhenThePrefMatches() {
		var mesh = Make("Mesh");
		mesh.AddComponent<MeshFilter>();
		mesh.AddComponent<MeshRenderer>();
		mesh.AddComponent<BoxCollider>();
		mesh.AddComponent<MeshRemover>();
		var removed = Make("Removed");
		removed.AddComponent<GameObjectRemover>();
		// Only "Shown" is set, to 2, so "Unset" is missing, "Shown" 2 matches and "Shown" 1 does
		// not.
		PlayerPrefs.SetInt("Shown", 2);
		GameObject unset = Remover("Unset", 0), equal = Remover("Shown", 2), other = Remover("Shown", 1);
		Wake(mesh);
		Wake(removed);
		Host.Frame(0.1f);
		Assert.Null(mesh.GetComponent<MeshFilter>());
		Assert.Null(mesh.GetComponent<MeshRenderer>());
		Assert.Null(mesh.GetComponent<MeshRemover>());
		// MeshRemover takes away the filter, the renderer and itself but leaves the collider.
		Assert.NotNull(mesh.GetComponent<BoxCollider>());
		Assert.False(removed);
		// A missing pref counts as matching equalsTo 0, so this object is removed too.
		Assert.False(unset);
		Assert.False(equal);
		// Unity's bool conversion on a GameObject is false once destroyed, so this is the only
		// remover object left.
		Assert.True(other);
	}

	[Fact]
	public void TestBoxStandsThinOnThePlayAreasRightEdge() {
		MainCamera().AddComponent<AspectUtility>();
		Wake(Make("Platform Settings")).AddComponent<PlatformSettings>();
		var box = Wake(Make("Test Box"));
		box.AddComponent<TestBoxScript>();
		Host.Frame(0.1f);
		Near(new Vector3(3.2f, 0, 0), box.transform.position);
		Near(new Vector3(0.1f, 1, 1), box.transform.localScale);
	}

	[Fact]
	public void TextShadowsCopyTheTextBehindItAndFollowItsVisibilityAndText() {
		var model = Make("Shadow Model");
		model.AddComponent<TextMesh>();
		model.AddComponent<MeshRenderer>();
		model.AddComponent<ShadowTextBehaviour>();
		Host.Prefab(model);
		var label = Make("Label");
		label.transform.position = new Vector3(1, 2, 0);
		var text = label.AddComponent<TextMesh>();
		text.text = "Ready";
		text.fontSize = 30;
		text.anchor = TextAnchor.LowerRight;
		text.alignment = TextAlignment.Right;
		text.tabSize = text.offsetZ = text.lineSpacing = text.characterSize = 2;
		text.fontStyle = FontStyle.Bold;
		text.font = new Font();
		text.richText = false;
		label.AddComponent<MeshRenderer>();
		var shadows = label.AddComponent<ShadowTextBehaviour>();
		shadows.shadowTextModel = model;
		shadows.outline = true;
		shadows.shadowColor = red;
		shadows.offsetLength = 0.1f;
		var pause = Make("Pause Text");
		var pauseText = pause.AddComponent<GUIText>();
		pauseText.text = "Pause";
		var pauseShadows = pause.AddComponent<ShadowGUITextBehaviour>();
		pauseShadows.shadowColor = red;
		pauseShadows.pixelLength = 3;
		pauseShadows.visibleAtStart = false;
		var score = Make("Score Text");
		score.AddComponent<GUIText>();
		score.AddComponent<ShadowGUITextBehaviour>().outline = true;
		Wake(label);
		Wake(pause);
		Wake(score);
		Run(0.1f);
		// Outline with every other field at its default still makes four shadows, and none of them
		// makes shadows of its own.
		Assert.Equal(4, score.transform.childCount);
		for (int i = 0; i < 4; i++)
			Assert.Equal(0, score.transform.GetChild(i).childCount);
		Assert.Equal(4, label.transform.childCount);
		var shadow = label.transform.GetChild(0);
		Assert.Equal("Label Shadow 0", shadow.name);
		// Shadow 0 sits offsetLength right and down of the label and 0.001 behind it; shadow 3 is
		// the opposite diagonal, left and up.
		Near(new Vector3(1.1f, 1.9f, 0.001f), shadow.position);
		Near(new Vector3(0.9f, 2.1f, 0.001f), label.transform.GetChild(3).position);
		var shadowText = shadow.GetComponent<TextMesh>();
		Assert.Equal(red, shadowText.color);
		// Every public TextMesh field but color must match the source text, so the shadow's text
		// and layout track it exactly.
		foreach (var field in typeof(TextMesh).GetFields())
			if (field.Name != "color")
				Assert.Equal(field.GetValue(text), field.GetValue(shadowText));
		Assert.Equal(red, shadow.renderer.material.color);
		// Only the shadows' materials turn red; the label keeps its white.
		Assert.Equal(Color.white, label.renderer.material.color);
		Assert.Equal(1, pause.transform.childCount);
		var pauseShadow = pause.transform.GetChild(0).GetComponent<GUIText>();
		// Without outline there is one shadow, offset pixelLength right and pixelLength down;
		// visibleAtStart false hides it and the text.
		Assert.Equal(new Vector2(3, -3), pauseShadow.pixelOffset);
		Assert.Equal(red, pauseShadow.color);
		Assert.False(pauseText.enabled || pauseShadow.enabled);
		Assert.Equal(0, pauseShadow.transform.childCount + shadow.childCount);

		// SetVisible changes the renderers at once, while a new text reaches the shadows only
		// through UpdateShadows.
		shadows.SetVisible(false);
		pauseShadows.SetVisible(true);
		text.text = "Go";
		shadows.UpdateShadows();
		pauseText.text = "Paused";
		pauseShadows.UpdateShadows();
		Assert.False(label.renderer.enabled || label.transform.GetChild(3).renderer.enabled);
		Assert.Equal("Go", label.transform.GetChild(3).GetComponent<TextMesh>().text);
		Assert.True(pauseText.enabled && pauseShadow.enabled);
		Assert.Equal("Paused", pauseShadow.text);
	}

	[Fact]
	public void DrawLineStretchesItsTextureFromPointToPointAndRestoresTheGui() {
		GUI.color = Color.black;
		GUI.contentColor = new Color(0, 0, 1);
		// A rect with negative height runs from (10, 60) up to (40, 20); with no colour or width
		// given, the line is 1 wide in GUI.contentColor.
		Drawing.DrawLine(new Rect(10, 60, 30, -40));
		Drawing.DrawLine(new Vector2(10, 20), new Vector2(40, 60), red, 3);
		// DrawLine sets GUI.matrix and GUI.color while it draws and must put both back afterwards.
		Assert.Equal(Matrix4x4.identity, GUI.matrix);
		Assert.Equal(Color.black, GUI.color);
		Line(Host.drawn[0], new Vector2(10, 60), new Vector2(40, 20), 1, GUI.contentColor);
		Line(Host.drawn[1], new Vector2(10, 20), new Vector2(40, 60), 3, red);
	}

	// The width is scaled about the 1x1 rect's middle row but turned about A, so A to B lies
	// 0.5 - 0.5 / width down the rect: its top edge for width 1.
	static void Line(Host.DrawnTexture drawn, Vector2 a, Vector2 b, float width, Color color) {
		// Carries a point of the drawn 1x1 rect, given as fractions across and down, through the
		// matrix recorded with it into screen space.
		Vector3 Map(float across, float down) => drawn.matrix.MultiplyPoint(new Vector3(drawn.position.x + across, drawn.position.y + down));
		// For width 3 this is 0.5 - 1/6 = 1/3 of the way down.
		float row = 0.5f - 0.5f / width;
		Near(a, Map(0, row));
		Near(b, Map(1, row));
		// One unit down the rect's left edge must span the full width once transformed.
		Assert.Equal(width, (Map(0, 1) - Map(0, 0)).magnitude, 3);
		Assert.Equal(color, drawn.color);
	}
}
