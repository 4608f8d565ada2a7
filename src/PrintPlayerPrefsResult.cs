/*
 * At Start, logs the value of each named PlayerPrefs key, reading keys in the three lists as
 * string, float or int, and logs a not-found message for absent keys. It then destroys its own
 * GameObject, so the check runs once per instance.
 */
using UnityEngine;

[System.Serializable]
public class PrintPlayerPrefsResult : MonoBehaviour {
	
	public string[] keysToCheckString;
	public string[] keysToCheckFloat;
	public string[] keysToCheckInt;
	
	public virtual void Start () {
		
		// STRING KEYS:
		if(keysToCheckString.Length > 0) {
			foreach(string key in keysToCheckString) {
				if(PlayerPrefs.HasKey(key)) {
					string value = PlayerPrefs.GetString(key);	
					print("KEY: " + key + " = " + value);				
				}else {
					print("PLAYERPREFS STRING DOES NOT EXIST: " + key);
				}
			}
		}
		
		// FLOAT KEYS:
		if(keysToCheckFloat.Length > 0) {
			foreach(string key in keysToCheckFloat) {
				if(PlayerPrefs.HasKey(key)) {
					float value = PlayerPrefs.GetFloat(key);	
					print("KEY: " + key + " = " + value);				
				}else {
					print("PLAYERPREFS FLOAT DOES NOT EXIST: " + key);
				}
			}
		}
		
		// INT KEYS:
		if(keysToCheckInt.Length > 0) {
			foreach(string key in keysToCheckInt) {
				if(PlayerPrefs.HasKey(key)) {
					int value = PlayerPrefs.GetInt(key);	
					print("KEY: " + key + " = " + value);				
				}else {
					print("PLAYERPREFS INT DOES NOT EXIST: " + key);
				}
			}
		}
		
		// Destroys the whole GameObject, not only this component, so anything else attached to it
		// is removed too.
		Destroy(gameObject);
		
	}
	
}
