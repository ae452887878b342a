using UnityEngine;

/// <summary>
/// Immediate-mode GUI helper, so calls belong in OnGUI; the shared texture is created on first use.
/// </summary>
public class Drawing {
	public static Texture2D lineTex;
 
	/// <summary>
	/// Rect overloads draw the diagonal from (x, y) to (x+width, y+height); defaults are
	/// GUI.contentColor and width 1.
	/// </summary>
	public static void DrawLine(Rect rect) { DrawLine(rect, GUI.contentColor, 1.0f); }
	public static void DrawLine(Rect rect, Color color) { DrawLine(rect, color, 1.0f); }
	public static void DrawLine(Rect rect, float width) { DrawLine(rect, GUI.contentColor, width); }
	public static void DrawLine(Rect rect, Color color, float width) {
    	DrawLine(new Vector2(rect.x, rect.y), new Vector2(rect.x + rect.width, rect.y + rect.height), color, width);
	}
	
	public static void DrawLine(Vector2 pointA, Vector2 pointB) { DrawLine(pointA, pointB, GUI.contentColor, 1.0f); }
	public static void DrawLine(Vector2 pointA, Vector2 pointB, Color color) { DrawLine(pointA, pointB, color, 1.0f); }
	public static void DrawLine(Vector2 pointA, Vector2 pointB, float width) { DrawLine(pointA, pointB, GUI.contentColor, width); }
	/// <summary>
	/// Scaling before rotating stretches the 1x1 texture along the line, then turns it; e.g. from
	/// (0,0) to (3,4) gives length 5.
	/// </summary>
	public static void DrawLine(Vector2 pointA, Vector2 pointB, Color color, float width) {
	    // Save the current GUI matrix, since we're going to make changes to it.
	    Matrix4x4 matrix = GUI.matrix;
	 
	    // Store current GUI color, so we can switch it back later,
	    // and set the GUI color to the color parameter
	    if (!lineTex) { lineTex = new Texture2D(1, 1); }
	    Color savedColor = GUI.color;
	    GUI.color = color;
	 
	    // Determine the angle of the line.
	    float angle = Vector3.Angle(pointB - pointA, Vector2.right);
	    
	    // Vector3.Angle always returns a positive number.
	    // If pointB is above pointA, then angle needs to be negative.
	    if (pointA.y > pointB.y) { angle = -angle; }
	 
	    // Use ScaleAroundPivot to adjust the size of the line.
	    // We could do this when we draw the texture, but by scaling it here we can use
	    //  non-integer values for the width and length (such as sub 1 pixel widths).
	    // Pivot point is the start of the line
	    GUIUtility.ScaleAroundPivot(new Vector2((pointB - pointA).magnitude, width), new Vector2(pointA.x, pointA.y + 0.5f));
	 
	    // Rotate the line around its pivot point
	    GUIUtility.RotateAroundPivot(angle, pointA);
	 
	    // Finally, draw the actual line.
	    // We're really only drawing a 1x1 texture from pointA.
	    // The matrix operations done with ScaleAroundPivot and RotateAroundPivot will make this
	    //  render with the proper width, length, and angle.
	    GUI.DrawTexture(new Rect(pointA.x, pointA.y, 1, 1), lineTex);
	 
	    // We're done.  Restore the GUI matrix and GUI color to whatever they were before.
	    GUI.matrix = matrix;
	    GUI.color = savedColor;
	}
}
