using System;
using UnityEngine;
using Xunit;

// Engine state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the objects a scene would hold, as the host does, and runs frames. Each test class
/// derives from it, so every test starts on an empty engine.
/// </summary>
public abstract class Scene {
	protected Scene() {
		Host.Reset();
		UnityEngine.Random.InitState(1);
	}

	// An object built inactive, so its scripts' fields can be set before Awake; Wake activates it.
	public static GameObject Make(string name, GameObject parent = null) {
		var go = new GameObject(name);
		go.SetActive(false);
		if (parent != null)
			go.transform.parent = parent.transform;
		return go;
	}

	// An active child with a MeshRenderer, such as a button's highlight.
	public static GameObject Part(GameObject parent, string name) {
		var part = Make(name, parent);
		part.SetActive(true);
		part.AddComponent<MeshRenderer>();
		return part;
	}

	public static GameObject Wake(GameObject go) {
		go.SetActive(true);
		return go;
	}

	public static void Run(float seconds, float frame = 1 / 60f) {
		for (float t = 0; t < seconds - 1e-4f; t += frame)
			Host.Frame(frame);
	}

	// One frame with the key or button down, then one with it up.
	public static void Press(Action<bool> set) {
		set(true);
		Host.Frame(1 / 60f);
		set(false);
		Host.Frame(1 / 60f);
	}

	public static GameManager Manager() {
		var go = new GameObject("GameManager");
		return go.AddComponent<GameManager>();
	}

	public static GameObject MainCamera() {
		var go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		go.AddComponent<Camera>();
		go.transform.position = new Vector3(0, 0, -10);
		return go;
	}

	// "Menu Screens" with MenuBehaviour; screens and buttons go under it, then Wake(menu).
	public static GameObject Menu() {
		var menu = Make("Menu Screens");
		menu.AddComponent<MenuBehaviour>();
		return menu;
	}

	public static GameObject MenuScreen(GameObject menu, string name, float y) {
		var screen = Make(name, menu);
		screen.SetActive(true);
		screen.transform.position = new Vector3(0, y, 0);
		screen.AddComponent<MenuScreenBehaviour>();
		return screen;
	}

	// A button 2 x 0.5 units with its highlight, shape, collider and the action script T.
	public static T Button<T>(GameObject screen, string name, float y) where T : Component, new() {
		var button = Make(name, screen);
		button.SetActive(true);
		button.transform.position = screen.transform.position + new Vector3(0, y, 0);
		button.transform.localScale = new Vector3(2, 0.5f, 1);
		button.AddComponent<BoxCollider>();
		Part(button, "Button Highlight");
		Part(button, "Button Shape");
		button.AddComponent<ButtonBehaviour>();
		return button.AddComponent<T>();
	}
}
