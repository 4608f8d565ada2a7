/*
 * Keeps one running dialog in static fields that every DialogUI instance shares. Play makes a
 * controller the running one, Update counts down wait and then shows its first screen or moves a
 * timed screen on, and OnGUI draws the shown screen and turns a button press into Go. Go runs the
 * old screen's end callbacks, records it in history unless moving back, then runs the new screen's
 * start callbacks; an id that no screen has ends the dialog. Dialogs asked for while one runs are
 * queued in waiting, and Update starts one of them per frame once none runs. Tokens form a global
 * name-to-text table that messages expand through $name and that can be saved to PlayerPrefs under
 * a prefix.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Boo.Lang;

/// <summary>
/// Runs and draws one dialog at a time; a scene holds it once. Its Update moves the running dialog
/// on and its OnGUI draws the shown screen; the API is static.
/// </summary>
[System.Serializable]
public class DialogUI : MonoBehaviour {
	
	const int BACK = -1; // A button target that goes to the screen shown before.
	
	/// <summary>
	/// The controller whose screens are being shown; null is what makes ended true.
	/// </summary>
	static DialogController running;
	static DialogScreen screen; // Null while the running dialog waits to show its first screen.
	static float wait; // Seconds until the first screen shows, or until a timed screen moves on.
	static string entry = string.Empty; // What was typed into the shown screen's field.
	/// <summary>
	/// Ids of screens left by forward moves, most recent on top; a BACK press pops it and Play
	/// clears it.
	/// </summary>
	static Stack<int> history = new Stack<int>();
	static List<Object> waiting = new List<Object>(); // Prefabs and dialogs that wait until DialogUI is ready.
	/// <summary>
	/// Static, so one table holds the tokens for every dialog.
	/// </summary>
	static Dictionary<string, string> tokens = new Dictionary<string, string>();
	/// <summary>
	/// Empty unless set, so the keys become ".tokens" and ".&lt;name&gt;"; with "SAVE SLOT 1" they
	/// become "SAVE SLOT 1.tokens" and "SAVE SLOT 1.TokenA".
	/// </summary>
	static string savePrefix = string.Empty;
	
	// True while no dialog runs.
	public static bool ended {
		get { return running == null; }
	}
	
	/// <summary>
	/// While nothing runs, takes the oldest queued item, one per frame. A queued prefab is only
	/// instantiated here; ended stays true until the copy's own Start plays it, if it is auto-play.
	/// </summary>
	public virtual void Update () {
		if(ended) {
			if(waiting.Count > 0) {
				Object next = waiting[0];
				waiting.RemoveAt(0);
				if(next is GameObject) API_CreateDialogNow((GameObject)next);
				else API_PlayDialogNow((DialogController)next);
			}
			return;
		}
		// With frames of 0.02 s, a delay of 0.5 runs out after 25 Update calls.
		wait -= Time.deltaTime;
		if(wait > 0) return;
		// The first screen is the first one added (screens[0]), whatever its id. A shown screen
		// with cleanTime 0 is never moved on here and waits for a button.
		if(screen == null) Go(running.screens[0].id);
		else if(screen.cleanTime > 0) Go(screen.link);
	}
	
	public virtual void OnGUI () {
		if(ended || screen == null) return;
		DialogScreen s = screen;
		// Centred horizontally and either centred vertically or set against the bottom edge: an
		// 800 by 240 screen on 1280 by 720 gets x 240 and y 480, or y 240 when centered.
		Rect area = new Rect((Screen.width - s.size.x) / 2, s.centered ? (Screen.height - s.size.y) / 2 : Screen.height - s.size.y, s.size.x, s.size.y);
		if(s.image != null) {
			// The image is tinted by alpha, then the colour is reset so later drawing is not
			// faded.
			GUI.color = new Color(1, 1, 1, s.alpha);
			GUI.DrawTexture(area, s.image);
			GUI.color = Color.white;
		}
		if(!s.clean) GUI.Box(area, string.Empty);
		GUILayout.BeginArea(area);
		if(s.portrait != null) GUILayout.Label(s.portrait);
		// Title screens place title and message in fixed rows whose heights come from titleSize.y
		// and messageSize.y; other screens use automatic layout.
		if(s.titleScreen) {
			GUI.color = s.titleColor;
			GUI.Label(new Rect(0, 0, area.width, s.titleSize.y), Tokens(s.title));
			GUI.color = s.messageColor;
			GUI.Label(new Rect(0, s.titleSize.y, area.width, s.messageSize.y), Tokens(s.message));
			GUI.color = Color.white;
		}else {
			if(s.title != null) GUILayout.Label(Tokens(s.title));
			// The field goes above or below the message by anchor.
			if(s.field && s.anchor == DS_DATA_ANCHOR.TOP) Field(s);
			GUILayout.Label(Tokens(s.message));
			if(s.field && s.anchor == DS_DATA_ANCHOR.BOTTOM) Field(s);
		}
		// -1 means no press. The press is handled only after EndArea, so the layout groups stay
		// balanced and the screen is not swapped while it is being drawn.
		int pressed = -1;
		GUILayout.BeginHorizontal();
		for(int i = 0; i < s.buttons.Count; i++) {
			// Starts a new row before every iconsPerRow-th button; with 4, the rows hold buttons 0
			// to 3, 4 to 7 and so on. An iconsPerRow of 0 keeps all buttons in one row.
			if(s.iconsPerRow > 0 && i > 0 && i % s.iconsPerRow == 0) {
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
			}
			if(s.buttons[i].icon != null) GUILayout.Label(s.buttons[i].icon);
			if(GUILayout.Button(s.buttons[i].caption)) pressed = i;
		}
		GUILayout.EndHorizontal();
		if(!string.IsNullOrEmpty(s.status)) GUILayout.Label(Tokens(s.status));
		GUILayout.EndArea();
		if(pressed >= 0) Press(s, pressed);
	}
	
	/// <summary>
	/// entry lives in a static field across frames and is reset only by Go. A numeric field drops
	/// non-digits after each edit, so "12a3" becomes "123". A password field takes no maxChars.
	/// </summary>
	static void Field(DialogScreen s) {
		if(s.fieldLabel != null) GUILayout.Label(s.fieldLabel);
		if(s.password != null) entry = GUILayout.PasswordField(entry, '*');
		else entry = GUILayout.TextField(entry, s.maxChars);
		if(s.format == DS_DATA_FORMAT.NUMERIC) entry = Regex.Replace(entry, "[^0-9]", string.Empty);
	}
	
	/// <summary>
	/// The navigation message is sent before the token is stored and before the screen changes, so
	/// the receiver sees the screen the press came from.
	/// </summary>
	static void Press(DialogScreen s, int index) {
		DialogButton button = s.buttons[index];
		string[] args = s.callbackArguments;
		// The navigation request: args are the receiver's name, its method and a custom string.
		if(s.navigation && button.name != null && args != null && args.Length == 3) {
			GameObject receiver = GameObject.Find(args[0]);
			// The five strings are the receiver's name, the screen id, the 1-based button number
			// (index 0 gives "1"), the button's name and the expanded custom string.
			if(receiver != null) receiver.SendMessage(args[1], new string[] { args[0], s.id.ToString(), (index + 1).ToString(), button.name, Tokens(args[2]) });
		}
		int target = button.target;
		// A Back press neither stores the token nor checks the password. A wrong entry redirects:
		// with password "abc" and entry "abd", any other button leads to failId.
		if(target != BACK && s.token != null) API_SetToken(s.token, entry);
		if(target != BACK && s.password != null && entry != s.password) target = s.failId;
		Go(target);
	}
	
	// Leaves the shown screen and shows the one with that id; an id that isn't there, such as 0, ends the dialog.
	static void Go(int target) {
		bool back = target == BACK;
		// With an empty history, Back goes to id 0.
		if(back) target = history.Count > 0 ? history.Pop() : 0;
		// The old screen's end callbacks run before the next screen is looked up, so they also run
		// when the move ends the dialog.
		DialogScreen last = Leave();
		DialogScreen next = running.screens.Find(s => s.id == target);
		if(next == null) {
			End();
			return;
		}
		// Only forward moves from a shown screen are recorded: after 1, 2, 3 the history holds 2
		// over 1, and Back from 3 pops 2, leaving 1.
		if(!back && last != null) history.Push(last.id);
		screen = next;
		// Starts the timer of a timed screen; Update moves it to its link once wait drops to 0 or
		// below.
		wait = next.cleanTime;
		// Each screen's field starts empty.
		entry = string.Empty;
		// Start callbacks run after screen is set, so tokens they set already show in the next
		// OnGUI; Program's token-setting screens rely on this.
		Call(next.startCallables, next.startAction);
	}
	
	static DialogScreen Leave() {
		DialogScreen last = screen;
		screen = null;
		if(last != null) Call(last.endCallables, last.endAction);
		return last;
	}
	
	static void Call(ICallable[] callables, System.Action action) {
		// Each ICallable gets an empty argument array and runs before the Action.
		if(callables != null) foreach(ICallable callable in callables) callable.Call(new object[0]);
		if(action != null) action();
	}
	
	// An auto-play dialog is destroyed when it ends; a triggered one stays to be played again.
	static void End() {
		// Leave runs the shown screen's end callbacks before the dialog is dropped.
		Leave();
		DialogController last = running;
		running = null;
		// A triggered (non-auto-play) controller stays so it can be played again.
		if(last.autoPlay) Destroy(last.gameObject);
	}
	
	/// <summary>
	/// A running dialog is replaced, not queued: it is ended first, with its end callbacks and its
	/// destruction if auto-play. The new one shows its first screen from Update after delay
	/// seconds.
	/// </summary>
	public static void Play(DialogController dialog, float delay) {
		if(!ended) End();
		running = dialog;
		screen = null;
		wait = delay;
		history.Clear();
	}
	
	static string Tokens(string text) {
		// A $ followed by word characters is replaced by that token, and an unknown name by the
		// empty string; with TokenA "1", "$TokenA." becomes "1." because the dot ends the name.
		return Regex.Replace(text, @"\$(\w+)", m => API_GetTokenAsString(m.Groups[1].Value));
	}
	
	// PLAYING:
	
	public static void API_CreateDialogNow(GameObject prefab) {
		// The copy is not queued; it plays through its own Start only if its controller is
		// auto-play.
		Instantiate(prefab);
	}
	
	public static void API_CreateDialog(GameObject prefab) {
		// The queued form of API_CreateDialogNow: while a dialog runs, the prefab waits for
		// Update.
		if(ended) API_CreateDialogNow(prefab);
		else waiting.Add(prefab);
	}
	
	public static void API_PlayDialogNow(DialogController dialog) {
		dialog.Play();
	}
	
	public static void API_PlayDialog(DialogController dialog) {
		if(ended) dialog.Play();
		else waiting.Add(dialog);
	}
	
	public static void API_StopAllDialogs() {
		// The queue is cleared first so Update does not start a queued dialog in place of the
		// stopped one.
		waiting.Clear();
		if(!ended) End();
	}
	
	// TOKENS:
	
	public static void API_SetToken(string name, string value) {
		tokens[name] = value;
	}
	
	public static void API_SetToken(string name, float value) {
		// Invariant culture, so 1.5 is stored as "1.5" in any locale and API_GetTokenAsFloat reads
		// it back.
		tokens[name] = value.ToString(CultureInfo.InvariantCulture);
	}
	
	public static string API_GetTokenAsString(string name) {
		string value;
		return tokens.TryGetValue(name, out value) ? value : string.Empty;
	}
	
	public static float API_GetTokenAsFloat(string name) {
		float value;
		// A missing token reads as the empty string, which does not parse, so it also gives 0.
		if(float.TryParse(API_GetTokenAsString(name), NumberStyles.Float, CultureInfo.InvariantCulture, out value)) return value;
		Debug.Log("Token '" + name + "' is not a number, so it reads as 0.");
		return 0;
	}
	
	// TOKEN SLOTS: the names under "<prefix>.tokens", each value under "<prefix>.<name>".
	
	public static void API_SetTokenSavePrefix(string prefix) {
		savePrefix = prefix;
	}
	
	public static void API_SaveTokensToDisk() {
		// The names are stored as one comma-joined list, so tokens TokenA and TokenB give
		// "TokenA,TokenB" under "<prefix>.tokens".
		PlayerPrefs.SetString(savePrefix + ".tokens", string.Join(",", tokens.Keys));
		foreach(KeyValuePair<string, string> token in tokens) PlayerPrefs.SetString(savePrefix + "." + token.Key, token.Value);
		Debug.Log("Saved " + tokens.Count + " tokens to " + savePrefix + ".");
	}
	
	// The names that the slot holds, or null, with a log line, when it holds nothing.
	static string[] SavedTokens() {
		// RemoveEmptyEntries makes an empty saved list give no names rather than one empty name.
		if(PlayerPrefs.HasKey(savePrefix + ".tokens")) return PlayerPrefs.GetString(savePrefix + ".tokens").Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
		Debug.Log("No tokens are saved in " + savePrefix + ".");
		return null;
	}
	
	public static void API_LoadTokensFromDisk() {
		string[] names = SavedTokens();
		if(names == null) return;
		// Merges into the table: saved names are overwritten, and tokens that were not saved stay
		// as they are.
		foreach(string name in names) tokens[name] = PlayerPrefs.GetString(savePrefix + "." + name);
		Debug.Log("Loaded " + names.Length + " tokens from " + savePrefix + ".");
	}
	
	public static void API_DeleteTokensFromDisk() {
		string[] names = SavedTokens();
		if(names == null) return;
		// Only the slot's keys are removed; the tokens in memory stay.
		foreach(string name in names) PlayerPrefs.DeleteKey(savePrefix + "." + name);
		PlayerPrefs.DeleteKey(savePrefix + ".tokens");
		Debug.Log("Deleted " + names.Length + " tokens from " + savePrefix + ".");
	}
	
	// BUILDING DIALOGS:
	
	public static GameObject API_DialogCreate(bool autoPlay, float delay) {
		// The controller starts with no screens; the API_DialogAdd calls append them, and an
		// auto-play one plays itself from Start.
		GameObject dialog = new GameObject("Dialog");
		DialogController controller = dialog.AddComponent<DialogController>();
		controller.autoPlay = autoPlay;
		controller.delay = delay;
		return dialog;
	}
	
	static DialogScreen Add(GameObject dialog, int id, Texture2D portrait, string title, string message, string status, bool clean, bool navigation, bool backButton, ICallable[] startCallables, ICallable[] endCallables, System.Action startAction, System.Action endAction, string[] callbackArguments) {
		DialogScreen s = new DialogScreen();
		s.id = id;
		s.portrait = portrait;
		s.title = title;
		s.message = message;
		s.status = status;
		s.clean = clean;
		s.navigation = navigation;
		s.startCallables = startCallables;
		s.endCallables = endCallables;
		s.startAction = startAction;
		s.endAction = endAction;
		s.callbackArguments = callbackArguments;
		// Added before the screen's other buttons, so Back comes first in the row.
		if(backButton) s.AddButton("Back", BACK);
		// Screens are appended in call order, which decides the first screen shown.
		dialog.GetComponent<DialogController>().screens.Add(s);
		return s;
	}
	
	public static void API_DialogAddNextScreen(GameObject dialog, int id, Texture2D portrait, string title, string message, string status, float cleanTime, bool playSound, bool navigation, bool backButton, bool nextButton, bool fadeOut, bool buttonTextForBack, int link, ICallable[] startCallables, ICallable[] endCallables, System.Action startAction, System.Action endAction, string[] callbackArguments) {
		DialogScreen s = Add(dialog, id, portrait, title, message, status, false, navigation, backButton, startCallables, endCallables, startAction, endAction, callbackArguments);
		s.cleanTime = cleanTime;
		s.link = link;
		// The Next button and the timer both lead to link; a cleanTime of 0 leaves only the
		// button.
		if(nextButton) s.AddButton("Next", link);
	}
	
	public static void API_DialogAddOneButtonScreen(GameObject dialog, int id, Texture2D portrait, string title, string message, string status, float cleanTime, bool playSound, bool navigation, bool backButton, bool nextButton, bool fadeOut, bool buttonTextForBack, string buttonName, int link, ICallable[] startCallables, ICallable[] endCallables, System.Action startAction, System.Action endAction, string[] callbackArguments) {
		DialogScreen s = Add(dialog, id, portrait, title, message, status, false, navigation, backButton, startCallables, endCallables, startAction, endAction, callbackArguments);
		s.cleanTime = cleanTime;
		s.link = link;
		s.AddButton(buttonName, link);
	}
	
	public static void API_DialogAddDataEntryScreen(GameObject dialog, int id, Texture2D portrait, string message, string status, bool clean, bool backButton, bool playSound, bool navigation, bool atOnce, string buttonName, string tokenName, DS_DATA_ANCHOR anchor, DS_DATA_FORMAT format, int maxChars, string fieldLabel, int link, ICallable[] startCallables, ICallable[] endCallables, System.Action startAction, System.Action endAction, string[] callbackArguments) {
		// Data entry screens have no title; the typed entry is stored under tokenName on any press
		// other than Back.
		DialogScreen s = Add(dialog, id, portrait, null, message, status, clean, navigation, backButton, startCallables, endCallables, startAction, endAction, callbackArguments);
		s.field = true;
		s.token = tokenName;
		s.anchor = anchor;
		s.format = format;
		s.maxChars = maxChars;
		s.fieldLabel = fieldLabel;
		s.AddButton(buttonName, link);
	}
	
	public static void API_DialogAddYesNoScreen(GameObject dialog, int id, Texture2D portrait, string title, string message, string status, bool clean, bool backButton, bool playSound, bool navigation, bool atOnce, int positive, int negative, ICallable[] startCallables, ICallable[] endCallables, System.Action startAction, System.Action endAction, string[] callbackArguments) {
		// Yes goes to positive and No to negative, in that order.
		API_DialogAddTwoButtonScreen(dialog, id, portrait, title, message, status, clean, backButton, playSound, navigation, atOnce, "Yes", "No", positive, negative, startCallables, endCallables, startAction, endAction, callbackArguments);
	}
	
	public static void API_DialogAddTwoButtonScreen(GameObject dialog, int id, Texture2D portrait, string title, string message, string status, bool clean, bool backButton, bool playSound, bool navigation, bool atOnce, string positiveName, string negativeName, int positive, int negative, ICallable[] startCallables, ICallable[] endCallables, System.Action startAction, System.Action endAction, string[] callbackArguments) {
		API_DialogAddMultipleButtonScreen(dialog, id, portrait, title, message, status, clean, backButton, playSound, navigation, atOnce, new string[] { positiveName, negativeName }, new int[] { positive, negative }, startCallables, endCallables, startAction, endAction, callbackArguments);
	}
	
	public static void API_DialogAddMultipleButtonScreen(GameObject dialog, int id, Texture2D portrait, string title, string message, string status, bool clean, bool backButton, bool playSound, bool navigation, bool atOnce, string[] buttonNames, int[] results, ICallable[] startCallables, ICallable[] endCallables, System.Action startAction, System.Action endAction, string[] callbackArguments) {
		DialogScreen s = Add(dialog, id, portrait, title, message, status, clean, navigation, backButton, startCallables, endCallables, startAction, endAction, callbackArguments);
		// Button i gets the caption buttonNames[i] and leads to results[i].
		for(int i = 0; i < buttonNames.Length; i++) s.AddButton(buttonNames[i], results[i]);
	}
	
	public static void API_DialogAddPasswordScreen(GameObject dialog, int id, Texture2D portrait, string message, string status, bool clean, bool backButton, bool playSound, bool navigation, bool atOnce, string buttonName, string password, DS_DATA_ANCHOR anchor, bool fadeOutOnNext, bool fadeOutOnBack, int success, int fail, ICallable[] startCallables, ICallable[] endCallables, System.Action startAction, System.Action endAction, string[] callbackArguments) {
		DialogScreen s = Add(dialog, id, portrait, null, message, status, clean, navigation, backButton, startCallables, endCallables, startAction, endAction, callbackArguments);
		s.field = true;
		s.password = password;
		s.anchor = anchor;
		s.failId = fail;
		// Only the one button is added; a wrong entry on it leads to fail instead of success.
		s.AddButton(buttonName, success);
	}
	
	public static void API_DialogAddPopupScreen(GameObject dialog, int id, string title, string message, Vector2 size, Texture2D image, float alpha, POPUP_OPTIONS position, string status, float cleanTime, bool playSound, bool backButton, bool atOnce, bool navigation, string nextName, string backName, int link, int backLink, ICallable[] startCallables, ICallable[] endCallables, System.Action startAction, System.Action endAction, string[] callbackArguments) {
		DialogScreen s = Add(dialog, id, null, title, message, status, false, navigation, false, startCallables, endCallables, startAction, endAction, callbackArguments);
		s.size = size;
		s.image = image;
		s.alpha = alpha;
		s.centered = position == POPUP_OPTIONS.CENTERED;
		s.cleanTime = cleanTime;
		s.link = link;
		// This back button leads to the fixed id backLink, not BACK, so it does not pop the
		// history; it comes before the next button.
		if(backButton) s.AddButton(backName, backLink);
		s.AddButton(nextName, link);
	}
	
	public static void API_DialogAddTitleScreen(GameObject dialog, int id, string title, string message, Vector2 titleSize, Vector2 messageSize, Color titleColor, Color messageColor, string status, float cleanTime, bool playSound, bool backButton, bool atOnce, bool navigation, string buttonName, int link, ICallable[] startCallables, ICallable[] endCallables, System.Action startAction, System.Action endAction, string[] callbackArguments) {
		DialogScreen s = Add(dialog, id, null, title, message, status, false, navigation, backButton, startCallables, endCallables, startAction, endAction, callbackArguments);
		s.titleScreen = true;
		s.titleSize = titleSize;
		s.messageSize = messageSize;
		s.titleColor = titleColor;
		s.messageColor = messageColor;
		s.cleanTime = cleanTime;
		s.link = link;
		s.AddButton(buttonName, link);
	}
	
	// Every icon sends the navigation request; the close button ends the dialog.
	public static void API_DialogAddIconGridScreen(GameObject dialog, int id, string title, string message, IconGridWindowOptions options, IconGridLayout layout, IconGridButtons[] icons, string status, bool playSound, bool clean, bool closeButton, ICallable[] startCallables, ICallable[] endCallables, System.Action startAction, System.Action endAction, string[] callbackArguments) {
		// A null options or layout falls back to an 800 by 600 window, 4 icons per row and the
		// close button first.
		if(options == null) options = new IconGridWindowOptions();
		if(layout == null) layout = new IconGridLayout();
		DialogScreen s = Add(dialog, id, null, title, message, status, clean, true, false, startCallables, endCallables, startAction, endAction, callbackArguments);
		s.size = new Vector2(options.IG_WindowSizeX, options.IG_WindowSizeY);
		s.centered = true;
		s.iconsPerRow = layout.IG_iconsPerRow;
		// Its name is null so Press sends no navigation message for it; its target 0 ends the
		// dialog unless a screen has id 0.
		if(closeButton && layout.IG_firstIconIsCloseButton) s.AddButton("Close", 0).name = null;
		if(icons != null) {
			foreach(IconGridButtons icon in icons) {
				// The label is the caption, the title is the name sent as the fourth string, and
				// nextID is where the press leads.
				DialogButton button = s.AddButton(icon.label, icon.nextID);
				button.name = icon.title;
				button.icon = icon.buttonIcon;
			}
		}
		if(closeButton && !layout.IG_firstIconIsCloseButton) s.AddButton("Close", 0).name = null;
	}
	
}
