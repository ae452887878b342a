/*
 * Keeps the rescued-snabell score and the count of found groups in static fields that reset when
 * this component wakes. Every score change goes through UpdateRescuedSnabells, which also rewrites
 * the "Score Text" mesh, so the score can only change after Start has found that mesh.
 */
using UnityEngine;

public class GameDataTracker : MonoBehaviour {

	public static int rescuedSnabells = 0;
	public static int groupFound = 0;
	public static TextMesh scoreDisplay;
	
	private void Awake () {
		rescuedSnabells = 0;
		groupFound = 0;
	}

	private void Start () {
		scoreDisplay = GameObject.Find ("Score Text").GetComponent<TextMesh>();
	}
	
	private void Update () {
	
	}

	public static void AddToRescuedSnabells(int rescuedSnabellsAddition) {
		UpdateRescuedSnabells (rescuedSnabells + rescuedSnabellsAddition);
	}

	public static void UpdateRescuedSnabells(int rescuedSnabellsNew) {
		rescuedSnabells = rescuedSnabellsNew;
		scoreDisplay.text = rescuedSnabells + "";
	}

	public static void NextGroupFound() {
		groupFound = groupFound + 1;
	}

}
