/*
 * Lets an NPC or object start a dialog when the player, found by the name "Player", is within
 * proximity, looks at it and releases the left mouse button, all while DialogUI.ended is true. An
 * icon fades in at the top of the screen whenever those conditions hold and fades out when they
 * stop holding.
 */
using UnityEngine;

[System.Serializable]
public class DemoNPC_AndObjectInteraction : MonoBehaviour {
	
	
	/// <summary>
	/// Stays null if no object named Player exists at Start, and then Update does nothing and the
	/// icon never shows.
	/// </summary>
	private Transform player;
	public float proximity = 2;
	public bool autofacePlayer;
	
	public DialogController dialogToTrigger;  // The dialog to play when triggered.
	
	
	private bool canTriggerDialog;
	/// <summary>
	/// Alpha of the icon. It rises or falls by three per second, so a full fade takes about a third
	/// of a second and may step slightly past 0 or 1.
	/// </summary>
	private float uiFade;
	
	public Texture2D messageIcon; // Our message image we will fade in above.
	
	public virtual void Start () {
		if(GameObject.Find("Player") != null) player = GameObject.Find("Player").transform;
	}
	

	
	/// <summary>
	/// True when the angle between the player's forward direction and the direction from player to
	/// this object is under 20 degrees; an object straight ahead gives 0.
	/// </summary>
	public virtual bool IsFacingMe(Transform target) {
		Vector3 pos = transform.position - player.position;
		Vector3 forward = player.forward;		
	    float angle = Vector3.Angle(pos, forward);
		return (angle < 20);
	}
	
	public virtual void Update () {
		
	
		if(player != null) {
			
			if(autofacePlayer) {
				transform.LookAt(player);
				Quaternion rotation = transform.rotation;
				rotation.x = 0;
				rotation.z = 0;
				transform.rotation = rotation;
			}
			
			if(DialogUI.ended && IsFacingMe(player) && (Vector3.Distance(transform.position, player.position) <= proximity)) {
				canTriggerDialog = true;
				if(uiFade < 1.0f) uiFade += (Time.deltaTime * 3);
			}else {
				canTriggerDialog = false;
				if(uiFade > 0) uiFade -= (Time.deltaTime * 3);
			}
			
			// Play our dialog via Unity or Control Freak if we need to:
			if(canTriggerDialog && dialogToTrigger != null && DialogUI.ended && ControlFreak2.CF2Input.GetMouseButtonUp(0)) {
				
				dialogToTrigger.Play(); // Play our dialog.
									
			}
			
			
		}
	}
	
	public virtual void OnGUI () {
		
		if((DialogUI.ended && canTriggerDialog) || uiFade > 0) {
			
			Color color = GUI.color;
			color.a = uiFade;
			GUI.color = color;
			// Centres the 128-pixel icon horizontally: on a 1024-wide screen its left edge is at
			// 448.
			GUI.DrawTexture(new Rect(Screen.width / 2 - 64, 0, 128, 128), messageIcon);
		}
	}
	
}
