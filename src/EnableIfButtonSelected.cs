/*
 * Shows this object's renderer only while determinantButton's ButtonBehaviour reports it selected,
 * and starts hidden. wasSelected holds the last seen state, so the renderer is switched only when
 * the selection changes and not every frame.
 */
using UnityEngine;

public class EnableIfButtonSelected : MonoBehaviour
{

    public GameObject determinantButton;
    private bool wasSelected;

	void Start ()
    {
        gameObject.renderer.enabled = false;
	}

	void Update ()
    {
        if(!wasSelected && determinantButton.GetComponent<ButtonBehaviour>().GetIsSelected())
        {
            wasSelected = true;
            gameObject.renderer.enabled = true;
        }
            

        if(wasSelected && !determinantButton.GetComponent<ButtonBehaviour>().GetIsSelected())
        {
            wasSelected = false;
            gameObject.renderer.enabled = false;
        }
            
	}
}
