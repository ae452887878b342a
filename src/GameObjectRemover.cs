using UnityEngine;

public class GameObjectRemover : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Removes its whole object as soon as Start runs.
		Destroy(gameObject);
	}
}
