/*
 * Animates an alarm light: each frame the beam child turns 360 degrees per second about the
 * forward axis, and the beam and the unlit circle fade against each other.
 */
using UnityEngine;

public class AlarmLightBehaviour : MonoBehaviour
{
    public GameObject alarmBeam;
    public GameObject alarmUnlitCircle;
    
	void Start ()
    {
	    if(alarmBeam == null)
            alarmBeam = transform.Find("Alarm Beam").gameObject;
        if(alarmUnlitCircle == null)
            alarmUnlitCircle = transform.Find("Alarm Unlit Circle").gameObject;
	}

	void Update ()
    {
        alarmBeam.transform.Rotate(Vector3.forward, -360 * Time.deltaTime);

        // Alpha is |cos(πt)|, so the beam is fully opaque on every whole second. The circle uses 1
        // minus that value, so the two alphas always add up to 1.
        alarmBeam.renderer.material.color = new Color(1, 1, 1, Mathf.Abs(Mathf.Cos(Mathf.PI * Time.time)));
        alarmUnlitCircle.renderer.material.color = new Color(1, 1, 1, 1.0f - Mathf.Abs(Mathf.Cos(Mathf.PI * Time.time)));
    }
}
