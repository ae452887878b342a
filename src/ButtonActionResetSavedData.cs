/*
 * Component with empty Start and Update. It has no effect and does not implement IButtonAction.
 */
using UnityEngine;

public class ButtonActionResetSavedData : MonoBehaviour
{
	void Start ()
    {
	
	}

	void Update ()
    {
	
	}
}
