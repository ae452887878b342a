/*
 * Scrolls this object upward at speedY units per second and puts it back at its starting height
 * each time it is re-enabled.
 */
using UnityEngine;

public class RollingTextMeshBehaviour : MonoBehaviour {

	public float speedY;
	float startY;
	
	void OnEnable() {
		// OnEnable runs before Start on the first enable, while startY is still 0, so only later
		// enables reset the height.
		if(startY != 0)
			transform.position = new Vector3(transform.position.x, startY, transform.position.z);
	}
	

	// Use this for initialization
	void Start () {
		startY = transform.position.y;
	}

	// Update is called once per frame
	void Update () {
			
		
		transform.position += Vector3.up * Time.deltaTime * speedY;
		
	}
	
	/// <summary>
	/// Counts '\n' characters one by one; an empty string gives 0.
	/// </summary>
	int CountNewlines (string s) {
	    int slen = s.Length;
	    int c = 0;
	    for (int i = 0; i < slen; i++)
	        if (s[i] == '\n') 
	            c++;
	    return c;
	}
}
