/*
 * Draws a tachometer, gear and speed readout each GUI pass from the VehicleController on the same
 * object. The needle is rotated through the GUI matrix, which is restored before the text is
 * drawn.
 */
using UnityEngine;

public class VehicleGUI : MonoBehaviour {
	
	
	public Texture2D arrow;
	public Texture2D tachoMeter;
	
	public GUISkin TachometerSkin;
	private float thisAngle = -150.0f;
	private int gear;
	
	public Texture2D shiftGUI;
	public Texture2D barShiftGUI;
	
	public Vector2 offSetPos;
	public Vector2 offSetPos2;
	
	void OnGUI () {
		
		VehicleController tempVehicle = transform.GetComponent<VehicleController>();
		
		gear = tempVehicle.currentGear;
		
		// Maps RPM to needle degrees: 3000 gives 150 - 175 = -25. The clamp stops the needle at
		// 90, which 5300 RPM already reaches.
		thisAngle = (tempVehicle.motorRPM / 20) -175;
		thisAngle = Mathf.Clamp (thisAngle, -180, 90);
		
		// Everything below is placed relative to this 800 by 600 group. Its corner is set back
		// from the right and bottom screen edges by offSetPos passed through Utils.
		GUI.BeginGroup(new Rect(Screen.width - Utils.getX(offSetPos.x),
								Screen.height - Utils.getY(offSetPos.y),
								800, 600));
		
		GUI.Label(new Rect(16,16,250,250), tachoMeter);
				
	    Matrix4x4 matrixBackup = GUI.matrix;
		
		// 141 is the middle of the 250-pixel dial drawn at 16 (16 + 125), so the needle turns
		// around the centre of the dial.
		Vector2 center = new Vector2(141,141);
	    // Rotate Graphic around the determined pivot.
		GUIUtility.RotateAroundPivot(thisAngle, center);
		
        Rect arrowRect =
            new Rect(16, 16 ,250, 250);

		GUI.DrawTexture (arrowRect, arrow);
		
		
		
		// Restoring the matrix keeps the gear and speed labels upright.
		GUI.matrix = matrixBackup;
		
		GUI.skin = TachometerSkin;
		
		
		// Shows the gear in green when moving with a positive gear, R in red when moving with gear
		// zero or below, and N at speed 1 or less.
		if (gear > 0 && tempVehicle.speed > 1.0f){
			
			GUI.color = Color.green;
			GUI.Label(new Rect(175, 185, 250, 250), "" + gear );
		}
		
		else if (tempVehicle.speed > 1.0f){
			GUI.color = Color.red;
			GUI.Label(new Rect(175, 185, 250, 250), "R" );
		}
		
		else{
		
			GUI.Label(new Rect(175, 185, 250, 250), "N" );
		}


        // These font sizes change the label style of TachometerSkin itself, since GUI.skin now
        // refers to it.
        GUI.skin.label.fontSize = 25;
        // A half-transparent 000 is drawn in the same rect as the yellow speed, as a backdrop
        // behind it.
        GUI.color = new Color(0f, 0f, 0f, 0.5f);
		GUI.Label(new Rect(110, 120, 100, 30), "000");

        GUI.color = Color.yellow;
		GUI.Label(new Rect(110, 120, 100, 30), ((int)tempVehicle.speed).ToString() );

        GUI.skin.label.fontSize = 15;
        GUI.Label(new Rect(120, 150, 100, 30), "KM/H");

		// End the group we started above. This is very important to remember!
		GUI.EndGroup ();
	}
}
