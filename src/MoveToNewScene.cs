/*
 * Loads levelToLoad on a physics step once DialogUI.ended is true, unless the name is empty.
 */
using UnityEngine;

[System.Serializable]
public class MoveToNewScene : MonoBehaviour {
	
	public string levelToLoad;	

	
	public virtual void FixedUpdate () {
		if(DialogUI.ended) {
			if(levelToLoad != string.Empty) Application.LoadLevel(levelToLoad);			
		}
	}
	

}
