/*
 * Destroys its object on Start when the saved int under playerPrefToCheck, which defaults to 0,
 * equals equalsTo.
 */
using UnityEngine;

	public class RemoveIfPlayerPrefEquals : MonoBehaviour {
		public string playerPrefToCheck;
		public int equalsTo;
		
		// Use this for initialization
		void Start () {
			if (PlayerPrefs.GetInt (playerPrefToCheck,0) == equalsTo) {
				Destroy(gameObject);
			}
		}
}
