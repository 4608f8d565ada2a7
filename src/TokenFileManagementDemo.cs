/*
 * Shows an on-screen menu, while DialogUI.ended is true, for picking a token save slot and for
 * setting, saving, loading and deleting tokens in it. Slot buttons pass a fixed prefix to DialogUI
 * and copy it into currentSaveSlot, which the label and log messages display. The other buttons
 * either spawn an assigned dialog prefab through DialogUI.API_CreateDialogNow or, in the editor
 * only, call DialogUI's save, load and delete API directly on the current prefix.
 */
using UnityEngine;

[System.Serializable]
public class TokenFileManagementDemo : MonoBehaviour {
	
	public string currentSaveSlot = "SAVE SLOT 1";
	public GameObject set123;
	public GameObject setABC;
	public GameObject setXYZ;
	
	public GameObject save;
	public GameObject load;
	public GameObject delete;
	
	
	public virtual void Start () {
		// The save prefix is set here from currentSaveSlot, so the label and the active slot agree
		// from the first frame.
		DialogUI.API_SetTokenSavePrefix(currentSaveSlot);
	}
	
	
	public virtual void OnGUI () {
		
		// Nothing is drawn while DialogUI.ended is false, so no slot or token change can start
		// from here then.
		if(DialogUI.ended) {
			
			GUILayout.Label(" 1) Set Save Slot - Current Save Prefix = " + currentSaveSlot );
			GUILayout.BeginHorizontal();
			// Each slot button must update both the DialogUI prefix and currentSaveSlot. Changing
			// only one leaves the label and logs naming a different slot than the one tokens go
			// to.
			if(GUILayout.Button("Save Slot 1")) {
				DialogUI.API_SetTokenSavePrefix("SAVE SLOT 1");
				currentSaveSlot = "SAVE SLOT 1";
			}
			if(GUILayout.Button("Save Slot 2")) {
				DialogUI.API_SetTokenSavePrefix("SAVE SLOT 2");
				currentSaveSlot = "SAVE SLOT 2";
			}
			if(GUILayout.Button("Save Slot 3")) {
				DialogUI.API_SetTokenSavePrefix("SAVE SLOT 3");
				currentSaveSlot = "SAVE SLOT 3";
			}
			GUILayout.EndHorizontal();		
			
			GUILayout.Space(32);
			GUILayout.Label(" 2) Apply Values To Tokens:");
			GUILayout.BeginHorizontal();
			// Unassigned prefab fields are skipped, so a missing prefab makes its button do
			// nothing.
			if(GUILayout.Button("Set Tokens To 123")) {
				if(set123 != null) DialogUI.API_CreateDialogNow(set123);								
			}
			if(GUILayout.Button("Set Tokens To ABC")) {
				if(setABC != null) DialogUI.API_CreateDialogNow(setABC);								
			}
			if(GUILayout.Button("Set Tokens To XYZ")) {
				if(setXYZ != null) DialogUI.API_CreateDialogNow(setXYZ);								
			}
			GUILayout.EndHorizontal();		
			
			GUILayout.Space(32);
			GUILayout.Label(" 3) File Management (Using Dialogs)");
			GUILayout.BeginHorizontal();
			if(GUILayout.Button("Save Tokens To Slot")) {
				if(save != null) DialogUI.API_CreateDialogNow(save);								
			}
			if(GUILayout.Button("Load Tokens From Slot")) {
				if(load != null) DialogUI.API_CreateDialogNow(load);		
			}			
			if(GUILayout.Button("Delete Tokens From Slot")) {
				if(delete != null) DialogUI.API_CreateDialogNow(delete);								
			}
			GUILayout.EndHorizontal();		
					
				
				
			GUILayout.Space(32);
			// This section appears only when running in the editor; builds offer only the
			// dialog-based buttons above.
			if(Application.isEditor) {
				GUILayout.Label(" 3) File Management (Using The API)");
				GUILayout.BeginHorizontal();
				if(GUILayout.Button("Save Tokens To Slot")) {
					Debug.Log("Saving Tokens To Slot: " + currentSaveSlot);
					DialogUI.API_SaveTokensToDisk();								
				}
				if(GUILayout.Button("Load Tokens From Slot")) {
					Debug.Log("Loading Tokens From Slot: " + currentSaveSlot);
					DialogUI.API_LoadTokensFromDisk();								
				}			
				if(GUILayout.Button("Delete Tokens From Slot")) {
					Debug.Log("Deleting Tokens From Slot: " + currentSaveSlot);
					DialogUI.API_DeleteTokensFromDisk();								
				}
				GUILayout.EndHorizontal();
			}

		}
		
	}
	
}
