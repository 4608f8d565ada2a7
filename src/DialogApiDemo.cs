using UnityEngine;

[System.Serializable]
public class DialogApiDemo : MonoBehaviour {
	
	public GameObject dialogToInstantiate; // Our dialog prefab to instantiate.
	public DialogController dialogToPlay; // Our existing dialog.
	public string tokenValueAsString; // Debug demo for converting a token to a string using DialogUI.
	public float tokenValueAsFloat; // Debug demo for converting a token to a float using DialogUI.
	
	/// <summary>
	/// Only one key is handled per frame: the else-if chain checks keys 1 to 9 in order and stops
	/// at the first one released.
	/// </summary>
	public virtual void Update () {
		if (ControlFreak2.CF2Input.GetKeyUp(KeyCode.Alpha1)) {
			print("1 - Instantiate Auto-Play Dialog NOW");
			DialogUI.API_CreateDialogNow(dialogToInstantiate);
		}else if(ControlFreak2.CF2Input.GetKeyUp(KeyCode.Alpha2)) {
			print("2 - Instantiate Auto-Play Dialog when DialogUI is ready ..");
			DialogUI.API_CreateDialog(dialogToInstantiate);
		}else if(ControlFreak2.CF2Input.GetKeyUp(KeyCode.Alpha3)) {
			print("3 - Play Triggered Dialog NOW");
			DialogUI.API_PlayDialogNow(dialogToPlay);
		}else if(ControlFreak2.CF2Input.GetKeyUp(KeyCode.Alpha4)) {
			print("4 - Trigger A Dialog when DialogUI is ready ..");
			DialogUI.API_PlayDialog(dialogToPlay);
		}else if(ControlFreak2.CF2Input.GetKeyUp(KeyCode.Alpha5)) {
			print("5 - Set Token With String");
			// Keys 5 and 6 write the same "PlayerName" token, so each one overwrites the value the
			// other stored.
			DialogUI.API_SetToken("PlayerName", "The Player's Name");
		}else if(ControlFreak2.CF2Input.GetKeyUp(KeyCode.Alpha6)) {
			print("6 - Set Token With float");
			DialogUI.API_SetToken("PlayerName", 5.0f);
		}else if(ControlFreak2.CF2Input.GetKeyUp(KeyCode.Alpha7)) {
			print("7 - Get Token As A String");
			// Keys 7 and 8 copy the current "PlayerName" token into the inspector fields so the
			// string and float conversions can be compared.
			tokenValueAsString = DialogUI.API_GetTokenAsString("PlayerName");
		}else if(ControlFreak2.CF2Input.GetKeyUp(KeyCode.Alpha8)) {
			print("8 - Get Token As A float");
			tokenValueAsFloat = DialogUI.API_GetTokenAsFloat("PlayerName");
		}else if(ControlFreak2.CF2Input.GetKeyUp(KeyCode.Alpha9)) {
			print("9 - Stop All Dialogs");
			DialogUI.API_StopAllDialogs();			
		}
		
	}	
	
	// This GUI is extra and just used for labels, not part of the dialog system.
	public virtual void OnGUI () {
		// This label text lists the key bindings handled in Update, so any change to those
		// bindings needs the same change here.
		GUI.Label(new Rect(16, 16, 500, 400), "Press 1 to instantiate a new Autoplay Dialog NOW\nPress 2 to instantiate a new Autoplay Dialog when DialogUI is ready\nPress 3 to play a triggered Dialog NOW\nPress 4 to play a triggered Dialog when the DialogUI is ready\nPress 5 to set a token with a string\nPress 6 to set a token with a float\nPress 7 to get A token as a string\nPress 8 to get a token as a float\nPress 9 to stop all dialogs");
	}
	
}
