/*
 * On Start, removes any MeshFilter and MeshRenderer from its object, then removes this component
 * too.
 */
using UnityEngine;

public class MeshRemover : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if (gameObject.GetComponent<MeshFilter>() != null) {
			Destroy (gameObject.GetComponent<MeshFilter>());
		}

		if (gameObject.GetComponent<MeshRenderer>() != null) {
			Destroy (gameObject.GetComponent<MeshRenderer>());
		}

		Destroy (this);
	}
}
