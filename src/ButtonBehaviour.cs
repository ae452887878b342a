/*
 * Menu button that finds its "Button Highlight" and "Button Shape" children, pulses the highlight
 * while selected, and forwards Action to an IButtonAction on the same object. SetSelected records
 * the selection and switches the highlight. Update then animates it while it is on, and switching
 * it off restores the colour read in Start.
 */
using UnityEngine;

public class ButtonBehaviour : MonoBehaviour
{
    private GameObject highlight;
    private GameObject shape;
    private bool highlightOn;
    private bool isSelected;
    private Color highlightDefaultColor = Color.black;

    public bool flashSelectedHighlight = true;
    public bool hideUnselectedHighlight = false;

	void Start ()
    {
        highlight = transform.Find("Button Highlight").gameObject;
        shape = transform.Find("Button Shape").gameObject;

        // The original tint is remembered so that SetHighlightOn(false) can restore it after
        // flashing.
        highlightDefaultColor = highlight.renderer.material.color;
    }

	void Update ()
    {
	    if(highlightOn)
        {
            // The renderer is re-enabled every frame while the highlight is on, undoing the hide
            // that SetHighlightOn(false) applies.
            if (hideUnselectedHighlight)
            {
                highlight.renderer.enabled = true;
            }

            if (flashSelectedHighlight)
            {
                Color highlightOnColor = new Color(0.923f, 0.916f, 0.217f);
                // sin² of 0.6πt runs 0→1→0 every 1/0.6 ≈ 1.67 s. This moves the colour from the
                // yellow at 0 to white at 1 and back.
                highlight.renderer.material.color = highlightOnColor + (Color.white - highlightOnColor) * Mathf.Pow(Mathf.Sin(Time.time * Mathf.PI * 0.6f), 2.0f);
            }
        }
	}

    public void Action()
    {
        // Nothing happens when no component on this object implements IButtonAction.
        if (GetComponent(typeof(IButtonAction)) is IButtonAction)
        {
            IButtonAction buttonAction = GetComponent(typeof(IButtonAction)) as IButtonAction;
            buttonAction.Action();
        }
    }

    public GameObject GetShape()
    {
        return shape;
    }

    public void SetHighlightOn(bool highlightOn)
    {
        this.highlightOn = highlightOn;
        if (!highlightOn)
        {
            highlight.renderer.material.color = highlightDefaultColor;
            if (hideUnselectedHighlight)
            {
                highlight.renderer.enabled = false;
            }
        }
    }

    public void SetSelected(bool isSelected)
    {
        this.isSelected = isSelected;
        SetHighlightOn(isSelected);
    }

    public bool GetIsSelected()
    {
        return isSelected;
    }
}
