/*
 * Draws the FPS demo's control hints in the top-right corner with a drop shadow.
 */
using UnityEngine;

[System.Serializable]
public class FPS_Info_UI : MonoBehaviour {
	
	public virtual void OnGUI () {
		// The box is anchored to the right edge: on a 1280-wide screen it starts at x = 1050.
		Rect bounds = new Rect(Screen.width - 230, 30, 220, 400);
		
		Color shadowColor = Color.black;
		shadowColor.a = 0.5f;
		GUI.color = shadowColor;
		string info = "FPS DEMO INFO \n" + 
					  "Use Arrows / WASD eys to move \n" + 
					  "Use mouse To look around \n" + 
					  "Left click to talk to characters \n\n" + 
					  "WEBPLAYER \n" + 
					  "If movement is not working, right\nclick and go full-screen! \n";
		
		// The half-transparent black pass is drawn first. The white pass, one pixel up and left,
		// sits on top, so the black shows as a shadow.
		GUI.Label(bounds, info);
		bounds.x = bounds.x - 1;
		bounds.y = bounds.y - 1;
		GUI.color = Color.white;
		GUI.Label(bounds, info);
	}
	
}
