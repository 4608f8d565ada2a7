/*
 * Shows the loaded scene's name as a label at the screen's top-left.
 */
using UnityEngine;

[System.Serializable]
public class CurrentSceneGUI : MonoBehaviour {
	
	public virtual void OnGUI () {
		GUILayout.Label(" Current Loaded Scene: " + Application.loadedLevelName);
	}
	
}
