/*
 * Gives a GUIText a drop shadow, or a four-way outline when outline is set, by cloning its own
 * object as children tinted shadowColor and offset by pixelLength pixels. Each clone carries this
 * component too, and the clone's Start removes that copy, so clones never make shadows of their
 * own. SetVisible and UpdateShadows mirror visibility and text onto every child, so text changes
 * need UpdateShadows afterwards.
 */
using UnityEngine;

public class ShadowGUITextBehaviour : MonoBehaviour
{
	public bool outline = false;
	public bool visibleAtStart = true;
	public Color shadowColor = Color.black;
	public int pixelLength = 2;
	
	void Start () 
	{
		// Destroy itself when it is a shadow itself
		if(transform.parent != null && transform.parent.GetComponent<ShadowGUITextBehaviour>() != null)
		{
			Destroy(this);
		}
		else
		{
			GetComponent<GUIText>().enabled = visibleAtStart;
			
			// The first shadow sits pixelLength right and down; the outline adds the other three
			// diagonals.
			CreateShadow (pixelLength, -pixelLength);
			
			if(outline)
			{
				CreateShadow (-pixelLength, -pixelLength);
				CreateShadow (pixelLength, pixelLength);
				CreateShadow (-pixelLength, pixelLength);
			}
		}
	}
	
	void Update () 
	{
	
	}
	
	void CreateShadow(int pixelOffsetX, int pixelOffsetY)
	{
		GameObject shadow = Instantiate(gameObject,transform.position,transform.rotation) as GameObject;
		shadow.transform.parent = transform;
		// The clone also holds copies of the shadows made before it; they go.
		for (int i = 0; i < shadow.transform.childCount; i ++) 
		{
			Destroy(shadow.transform.GetChild(i).gameObject);
		}
		shadow.name = gameObject.name+" Shadow "+(transform.childCount-1);
		
		shadow.GetComponent<GUIText>().color = shadowColor;
		shadow.GetComponent<GUIText>().pixelOffset = new Vector2(pixelOffsetX,pixelOffsetY);
	}
	
	public void SetVisible(bool visibility)
	{		
		GetComponent<GUIText>().enabled = visibility;
		
		for (int i = 0; i < transform.childCount; i ++) 
		{
			transform.GetChild(i).GetComponent<GUIText>().enabled = visibility;
		}
	}
	
	public void UpdateShadows()
	{		
		for (int i = 0; i < transform.childCount; i ++) 
		{
			transform.GetChild(i).GetComponent<GUIText>().text = GetComponent<GUIText>().text;
		}
	}
}
