using System;
using System.Globalization;
using UnityEngine;

// The start: plays the engine's part for the demo scripts. It builds each scene in code, loads the
// one named on the command line, then runs frames for the commands read from standard input and
// prints the last frame's GUI lines after each one.
public static class Program {
	
	public static void Main(string[] args) {
		Load(args);
		string line;
		while((line = Console.ReadLine()) != null && Run(line)) {}
	}
	
	// Registers the scenes and loads the one that args name ("Intro" when none); --editor sets Application.isEditor.
	public static void Load(string[] args) {
		Application.AddLevel("Intro", Intro);
		Application.AddLevel("Dynamic Dialogs", DynamicDialogsScene);
		Application.AddLevel("Dialog API Demo", DialogApiDemoScene);
		Application.AddLevel("Token File Management", TokenFileManagementScene);
		Application.AddLevel("FPS Demo", FpsDemoScene);
		Application.isEditor = Array.IndexOf(args, "--editor") >= 0;
		Application.LoadLevel(Array.Find(args, arg => arg != "--editor") ?? "Intro");
		Application.RunFrame();
		Application.RunFrame();
		Print();
	}
	
	// Runs one command: "wait S" runs frames for S seconds, every other command one frame. False on quit.
	public static bool Run(string command) {
		string[] words = command.Trim().Split(' ', 2);
		string rest = words.Length > 1 ? words[1] : string.Empty;
		int frames = 1;
		switch(words[0]) {
			case "quit": return false;
			case "key": Input.ReleaseKey(KeyCode.Alpha1 + (int.Parse(rest) - 1)); break;
			case "click": Input.ReleaseMouseButton(0); break;
			case "press": GUI.Press(int.Parse(rest)); break;
			case "type": GUI.Type(rest); break;
			case "wait": frames = (int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / Time.deltaTime); break;
			case "player":
				float[] place = Array.ConvertAll(rest.Split(' '), word => float.Parse(word, CultureInfo.InvariantCulture));
				Transform player = GameObject.Find("Player").transform;
				player.position = new Vector3(place[0], 0, place[1]);
				player.rotation = Quaternion.Euler(0, place[2], 0);
				break;
		}
		for(int i = 0; i < frames; i++) Application.RunFrame();
		Print();
		return true;
	}
	
	static void Print() {
		foreach(string line in GUI.picture) Console.WriteLine("| " + line.TrimEnd().Replace("\n", "\n| "));
	}
	
	// Every scene holds a DialogUI and a CurrentSceneGUI.
	static void Scene() {
		GameObject ui = new GameObject("DialogUI");
		ui.AddComponent<DialogUI>();
		ui.AddComponent<CurrentSceneGUI>();
	}
	
	static Texture2D Blank(string name) {
		Texture2D texture = new Texture2D();
		texture.name = name;
		return texture;
	}
	
	// A dialog of one screen, shown half a second after it plays, that ends by its Next button or
	// after three seconds; atStart runs when the screen shows.
	static GameObject Dialog(bool autoPlay, string title, string message, Action atStart) {
		GameObject dialog = DialogUI.API_DialogCreate(autoPlay, 0.5f);
		DialogUI.API_DialogAddNextScreen(dialog, 1, null, title, message, string.Empty, 3, false, false, false, true, false, false, 0, null, null, atStart, null, null);
		return dialog;
	}
	
	static GameObject Prefab(string title, string message, Action atStart) {
		GameObject prefab = Dialog(true, title, message, atStart);
		prefab.SetActive(false);
		return prefab;
	}
	
	static void Intro() {
		Scene();
		Dialog(true, "Intro", "Welcome to the dialog demos!", null);
		new GameObject("Move To New Scene").AddComponent<MoveToNewScene>().levelToLoad = "Dynamic Dialogs";
	}
	
	static void DynamicDialogsScene() {
		Scene();
		DynamicDialogs demo = new GameObject("Create Dynamic Dialog At Start").AddComponent<DynamicDialogs>();
		demo.portraitToUse = Blank("portrait");
		demo.backgroundPopupImage = Blank("popup background");
		demo.iconGridButton = Blank("icon");
	}
	
	static void DialogApiDemoScene() {
		Scene();
		DialogApiDemo demo = new GameObject("Dialog API Demo").AddComponent<DialogApiDemo>();
		demo.dialogToInstantiate = Prefab("Auto-Play Dialog", "Hi $PlayerName, I was instantiated.", null);
		demo.dialogToPlay = Dialog(false, "Triggered Dialog", "I was triggered.", null).GetComponent<DialogController>();
	}
	
	static GameObject SetTokens(string a, string b, string c) {
		return Prefab("Set Tokens", "The tokens are now $TokenA $TokenB $TokenC.", () => {
			DialogUI.API_SetToken("TokenA", a);
			DialogUI.API_SetToken("TokenB", b);
			DialogUI.API_SetToken("TokenC", c);
		});
	}
	
	static void TokenFileManagementScene() {
		Scene();
		TokenFileManagementDemo demo = new GameObject("Token File Management").AddComponent<TokenFileManagementDemo>();
		demo.set123 = SetTokens("1", "2", "3");
		demo.setABC = SetTokens("A", "B", "C");
		demo.setXYZ = SetTokens("X", "Y", "Z");
		demo.save = Prefab("Save", "Saved the tokens $TokenA $TokenB $TokenC to the slot.", DialogUI.API_SaveTokensToDisk);
		demo.load = Prefab("Load", "Loaded the tokens $TokenA $TokenB $TokenC from the slot.", DialogUI.API_LoadTokensFromDisk);
		demo.delete = Prefab("Delete", "Deleted the tokens from the slot.", DialogUI.API_DeleteTokensFromDisk);
		PrintPlayerPrefsResult prefs = new GameObject("Print PlayerPrefs").AddComponent<PrintPlayerPrefsResult>();
		prefs.keysToCheckString = new string[] { "SAVE SLOT 1.TokenA", "SAVE SLOT 1.TokenB", "SAVE SLOT 1.TokenC", "NO SLOT.Missing" };
		prefs.keysToCheckFloat = new string[0];
		prefs.keysToCheckInt = new string[0];
	}
	
	static void FpsDemoScene() {
		Scene();
		new GameObject("Player");
		GameObject npc = new GameObject("NPC");
		npc.transform.position = new Vector3(0, 0, 1.5f);
		DemoNPC_AndObjectInteraction talk = npc.AddComponent<DemoNPC_AndObjectInteraction>();
		talk.autofacePlayer = true;
		talk.proximity = 2;
		talk.messageIcon = Blank("message icon");
		talk.dialogToTrigger = Dialog(false, "NPC", "Hello, traveller!", null).GetComponent<DialogController>();
		new GameObject("FPS Info").AddComponent<FPS_Info_UI>();
	}
	
}
