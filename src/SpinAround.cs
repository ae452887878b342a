/*
 * Turns the object -90 degrees about the z axis through (spinAroundX, spinAroundY) once at start,
 * then keeps orbiting that point at turnSpeed degrees per scaled second.
 */
using UnityEngine;

public class SpinAround : MonoBehaviour {
	
	public float spinAroundX;
	public float spinAroundY;
	public float turnSpeed = 1f;

	private void Start () {
		transform.RotateAround (new Vector3 (spinAroundX, spinAroundY, transform.position.z), Vector3.forward, -90);
	}
	
	private void Update () {
		transform.RotateAround (new Vector3 (spinAroundX, spinAroundY, transform.position.z), Vector3.forward, Time.deltaTime * -turnSpeed);
	}

}
