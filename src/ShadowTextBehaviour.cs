/*
 * Gives a TextMesh a drop shadow, or a four-way outline, by instantiating shadowTextModel as
 * children. Because the shadows come from a separate model, each font and layout setting and the
 * text are copied onto them by hand. A model that itself carries this component has it removed in
 * Start. SetVisible and UpdateShadows mirror renderer state and text onto every child.
 */
using UnityEngine;

public class ShadowTextBehaviour : MonoBehaviour
{
	public bool outline = false;
	public GameObject shadowTextModel;
	public bool visibleAtStart = true;
	public Color shadowColor = Color.black;
	public float offsetLength = 0.02f;
	
	void Start () 
	{
		// Destroy itself when it is a shadow itself
		if(transform.parent != null && transform.parent.GetComponent<ShadowTextBehaviour>() != null)
		{
			Destroy(this);
		}
		else
		{
			GetComponent<MeshRenderer>().enabled = visibleAtStart;
		
			// Offsets are in world units: the first shadow is offsetLength right and down, and the
			// outline adds the other three diagonals.
			CreateShadow (offsetLength, -offsetLength);
			
			if(outline)
			{
				CreateShadow (-offsetLength, -offsetLength);
				CreateShadow (offsetLength, offsetLength);
				CreateShadow (-offsetLength, offsetLength);
			}
		}
	}
	
	void Update () 
	{
	
	}
	
	void CreateShadow(float offsetX, float offsetY)
	{
		GameObject shadow = Instantiate(shadowTextModel,transform.position,transform.rotation) as GameObject;
		shadow.transform.parent = transform;
		shadow.name = gameObject.name+" Shadow "+(transform.childCount-1);
		
		shadow.GetComponent<TextMesh>().color = shadowColor;
		// Each layout setting is copied so the shadow lines up with the text glyph for glyph; any
		// setting not copied here keeps the model's value.
		shadow.GetComponent<TextMesh>().fontSize = GetComponent<TextMesh>().fontSize;
		shadow.GetComponent<TextMesh>().anchor = GetComponent<TextMesh>().anchor;
		shadow.GetComponent<TextMesh>().alignment = GetComponent<TextMesh>().alignment;
		shadow.GetComponent<TextMesh>().tabSize = GetComponent<TextMesh>().tabSize;
		shadow.GetComponent<TextMesh>().offsetZ = GetComponent<TextMesh>().offsetZ;
		shadow.GetComponent<TextMesh>().lineSpacing = GetComponent<TextMesh>().lineSpacing;
		shadow.GetComponent<TextMesh>().characterSize = GetComponent<TextMesh>().characterSize;
		shadow.GetComponent<TextMesh>().fontStyle = GetComponent<TextMesh>().fontStyle;
		shadow.GetComponent<TextMesh>().font = GetComponent<TextMesh>().font;
		shadow.GetComponent<TextMesh>().richText = GetComponent<TextMesh>().richText;
		shadow.GetComponent<TextMesh>().text = GetComponent<TextMesh>().text;
		shadow.GetComponent<MeshRenderer>().material = GetComponent<MeshRenderer>().material;
		shadow.GetComponent<MeshRenderer>().material.color = shadowColor;
		// The shadow is placed in world space after parenting, 0.001 further along z than the
		// text.
		shadow.transform.position = transform.position + new Vector3(offsetX,offsetY,0.001f);
	}
	
	public void SetVisible(bool visibility)
	{		
		GetComponent<MeshRenderer>().enabled = visibility;
		
		for (int i = 0; i < transform.childCount; i ++) 
		{
			transform.GetChild(i).GetComponent<MeshRenderer>().enabled = visibility;
		}
	}
	
	/// <summary>
	/// Children receive the text only when created and here, so call this after every text change.
	/// </summary>
	public void UpdateShadows()
	{		
		for (int i = 0; i < transform.childCount; i ++) 
		{
			transform.GetChild(i).GetComponent<TextMesh>().text = GetComponent<TextMesh>().text;
		}
	}
}
