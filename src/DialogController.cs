using UnityEngine;
using System.Collections.Generic;
using Boo.Lang;

public enum DS_DATA_ANCHOR { TOP, BOTTOM }
public enum DS_DATA_FORMAT { TEXT, NUMERIC }
public enum POPUP_OPTIONS { CENTERED }

[System.Serializable]
public class IconGridWindowOptions {
	public float IG_WindowSizeX = 800;
	public float IG_WindowSizeY = 600;
}

[System.Serializable]
public class IconGridLayout {
	public int IG_iconsPerRow = 4;
	public bool IG_firstIconIsCloseButton = true;
}

[System.Serializable]
public class IconGridButtons {
	public string title;
	public string label;
	public Texture2D buttonIcon;
	public int nextID;
}

/// <summary>
/// A button of a screen: its caption, the screen id it goes to (0 ends the dialog) and, for the
/// navigation request, its name.
/// </summary>
public class DialogButton {
	public string caption;
	public int target;
	public string name;
	public Texture2D icon;
}

/// <summary>
/// One screen of a dialog, as the DialogUI.API_DialogAdd...Screen calls build it.
/// </summary>
public class DialogScreen {
	public int id;
	public Texture2D portrait;
	public string title;
	public string message;
	public string status;
	public bool clean;
	public bool navigation;
	public ICallable[] startCallables;
	public ICallable[] endCallables;
	public System.Action startAction;
	public System.Action endAction;
	public string[] callbackArguments;
	public List<DialogButton> buttons = new List<DialogButton>();
	
	public int link; // Where the screen moves on to after cleanTime seconds.
	public float cleanTime;
	
	// Data entry and password screens:
	public bool field;
	public DS_DATA_ANCHOR anchor = DS_DATA_ANCHOR.BOTTOM;
	public DS_DATA_FORMAT format;
	public int maxChars = int.MaxValue;
	public string fieldLabel;
	public string token;
	public string password;
	public int failId;
	
	// Popup, title and icon grid screens:
	public Texture2D image;
	public float alpha = 1;
	public Vector2 size = new Vector2(800, 240);
	public bool centered;
	public bool titleScreen;
	public Vector2 titleSize;
	public Vector2 messageSize;
	public Color titleColor = Color.white;
	public Color messageColor = Color.white;
	public int iconsPerRow;
	
	public virtual DialogButton AddButton(string caption, int target) {
		DialogButton button = new DialogButton();
		button.caption = caption;
		button.target = target;
		button.name = caption;
		buttons.Add(button);
		return button;
	}
}

/// <summary>
/// The component of one dialog: its screens in the order they were added, and whether it plays by
/// itself when it starts.
/// </summary>
[System.Serializable]
public class DialogController : MonoBehaviour {
	
	public bool autoPlay;
	public float delay; // Seconds before an auto-play dialog shows its first screen.
	public List<DialogScreen> screens = new List<DialogScreen>();
	
	public virtual void Start () {
		if(autoPlay) DialogUI.Play(this, delay);
	}
	
	// Plays this dialog from its first screen now, in place of any dialog that runs.
	public virtual void Play () {
		DialogUI.Play(this, 0);
	}
	
}
