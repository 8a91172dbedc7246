/*
 * Scales coordinates laid out for an 800 by 480 screen to the current screen; percX equals getX
 * and percY equals getY.
 */
using UnityEngine;

public class Utils {
	public static float percX(float valX){
		float val = valX / 800 * 100;
		// Example: 70 on a 1600-pixel-wide screen gives 8.75 percent, then 140 pixels.
		return val / 100 * Screen.width;
	}
	
	public static float percY(float valY){
		float val = valY / 480 * 100;
		return val / 100 * Screen.height;
	}
	
	public static float getX(float valX){
		float val = valX / 800 * 100.0f;
		return val / 100.0f * Screen.width;
	}
	
	public static float getY(float valY){
		float val = valY / 480 * 100.0f;
		return val / 100.0f * Screen.height;
	}
	
	public bool isBackKeyPressed(){
		return Input.GetKeyDown(KeyCode.Escape);
	}
}
