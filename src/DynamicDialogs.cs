using UnityEngine;
using System.Collections;
using Boo.Lang;

/// <summary>
/// Builds a conversation in code; each screen links to the next one through the id passed as its
/// link target.
/// </summary>
[System.Serializable]
public class DynamicDialogs : MonoBehaviour {
	
	// This is an example showing dynamic creation of dialogs.
	
	public Texture2D portraitToUse;
	public Texture2D backgroundPopupImage;
	public Texture2D iconGridButton;
	
	// Start to create our dialog:
	public virtual void Start () {
		
		// Every API_DialogAdd call below attaches its screen to this object, so it must be created
		// first.
		GameObject dialog = DialogUI.API_DialogCreate(true, 1.0f);		
		
		// Add a next screen with data entry:
		DialogUI.API_DialogAddDataEntryScreen(
									dialog, 	// Dialog to attach this screen too.
									1, 			// id
									null,  		// portrait
									"What is your name?", // message
									string.Empty, // status HUD message
									false, // show clean background
									false, // show back button
									false, // play next sound
									false, // send navigation request
									false, // show next screen at once
									"Enter", // button name
									"PlayerName", // token save name
									DS_DATA_ANCHOR.BOTTOM, // data entry anchor [top or bottom]
									DS_DATA_FORMAT.TEXT, // data entry format [text or numeric]
									25, // max chars for entry
									"Player Name", // Text to appear to explain data entry box
									2, // message id to link too.
									null, // System.Callable function to call at start of message
									null, // System.Callable function to call at end of message
									null, // System.Action function to call at the start of a message
									null, // System.Action function to call at the end of a message
									null); // Callback arguments
		
		
		// Add a next screen with Continue Button:		
		DialogUI.API_DialogAddNextScreen(
									dialog, 	// Dialog to attach this screen too.
									2, // id
									null, // portrait
									"Hi $PlayerName!", // title
									"This is the 2nd screen, no portrait is being used!", // message
									string.Empty, // status HUD message
									6.0f, // show clean background time
									false, // play next sound
									false, // send navigation request
									false, // enable back button
									false, // enable next button
									false, // fade out dialog when click back or next button
									false, // use button text for back button
									3, // message id to link too.
									null, // System.Callable function to call at start of message
									null, // System.Callable function to call at end of message
									null, // System.Action function to call at the start of a message
									null, // System.Action function to call at the end of a message
									null); // Callback arguments
		
		// Add a 1 button screen with custom button name:		
		DialogUI.API_DialogAddOneButtonScreen(
									dialog, 	// Dialog to attach this screen too.
									3, // id
									portraitToUse, // portrait
									"3rd Dialog", // title
									"This is the 3rd screen, it's Cool and has a portrait!", // message
									string.Empty, // status HUD message
									6.0f, // show clean background time
									false, // play next sound
									false, // send navigation request
									false, // enable back button
									false, // enable next button
									false, // fade out dialog when click back or next button
									false, // use button text for back button
									"Cool!", //button name
									4, // message id to link too.
									null, // System.Callable function to call at start of message
									null, // System.Callable function to call at end of message
									null, // System.Action function to call at the start of a message
									null, // System.Action function to call at the end of a message
									null); // Callback arguments
		
		
		// Yes or No (Default) Screen
		DialogUI.API_DialogAddYesNoScreen(
									dialog, 	// Dialog to attach this screen too.
									4, // id
									portraitToUse, // portrait
									"4th Dialog", // title
									"This is the 4th screen, Yes or No?", // message
									string.Empty, // status HUD message
									false, // show clean background
									false, // show back button
									false, // play next sound
									false, // send navigation request
									false, // show next screen at once
									6, // positive message id
									5, // negative message id
									null, // System.Callable function to call at start of message
									null, // System.Callable function to call at end of message
									null, // System.Action function to call at the start of a message
									null, // System.Action function to call at the end of a message
									null); // Callback arguments
		
			
		// Screen 5 is the "No" and "End" branch; a link target of 0 is used only here and on the
		// result dialog, which suggests it ends the conversation.
		DialogUI.API_DialogAddOneButtonScreen(
									dialog, 	// Dialog to attach this screen too.
									5, // id
									portraitToUse, // portrait
									"5th Dialog", // title
									"This is the 5th screen, you said no (or End) and now its over!", // message
									string.Empty, // status HUD message
									6.0f, // show clean background time
									false, // play next sound
									false, // send navigation request
									true, // enable back button
									true, // enable next button
									false, // fade out dialog when click back or next button
									false, // use  button text for back button
									"Done!", //button name
									0, // message id to link too.
									null, // System.Callable function to call at start of message
									null, // System.Callable function to call at end of message
									null, // System.Action function to call at the start of a message
									null, // System.Action function to call at the end of a message
									null); // Callback arguments
		
		
		// Screen 6 is the "Yes" branch of screen 4 and moves on to screen 7.
		DialogUI.API_DialogAddOneButtonScreen(
									dialog, 	// Dialog to attach this screen too.
									6, // id
									portraitToUse, // portrait
									"6th Dialog", // title
									"Cool you said yes, lets continue!", // message
									string.Empty, // status HUD message
									6.0f, // show clean background time
									false, // play next sound
									false, // send navigation request
									false, // enable back button
									false, // enable next button
									false, // fade out dialog when click back or next button
									false, // use button text for back button
									"Sweet!", //button name
									7, // message id to link too.
									null, // System.Callable function to call at start of message
									null, // System.Callable function to call at end of message
									null, // System.Action function to call at the start of a message
									null, // System.Action function to call at the end of a message
									null); // Callback arguments
		
		
		
		// 2 Button Screen
		DialogUI.API_DialogAddTwoButtonScreen(
									dialog, 	// Dialog to attach this screen too.
									7, // id
									portraitToUse, // portrait
									"7th Dialog", // title
									"This is the 7th screen, Custom 2 Buttons!", // message
									string.Empty, // status HUD message
									false, // show clean background
									false, // show back button
									false, // play next sound
									false, // send navigation request
									false, // show next screen at once
									"Next", // custom button name
									"End", // custom button name
									8, // message positive
									5, // message
									null, // System.Callable function to call at start of message
									null, // System.Callable function to call at end of message
									null, // System.Action function to call at the start of a message
									null, // System.Action function to call at the end of a message
									null); // Callback arguments
		
		
		// The button names and result ids are matched by position: Restart goes to 1, Back One to
		// 7 and Password to 9. Both arrays must keep the same length.
		DialogUI.API_DialogAddMultipleButtonScreen(
									dialog, 	// Dialog to attach this screen too.
									8, // id
									portraitToUse, // portrait
									"8th Dialog", // title
									"This is the 8th screen, Custom 2 Buttons!", // message
									string.Empty, // status HUD message
									false, // show clean background
									false, // show back button
									false, // play next sound
									false, // send navigation request
									false, // show next screen at once
									new string[] {"Restart", "Back One", "Password"}, // button names
									new int[] { 1, 7, 9}, // results
									null, // System.Callable function to call at start of message
									null, // System.Callable function to call at end of message
									null, // System.Action function to call at the start of a message
									null, // System.Action function to call at the end of a message
									null); // Callback arguments
		
		
		// A correct password goes to screen 11 and a wrong one to screen 10, which links back
		// here, so the player can retry as often as needed.
		DialogUI.API_DialogAddPasswordScreen(
									dialog, 	// Dialog to attach this screen too.
									9, // id
									portraitToUse, // portrait
									"Enter Password (It's '12345')", // message
									string.Empty, // status HUD message
									false, // show clean background
									false, // show back button
									false, // play next sound
									false, // send navigation request
									false, // show next screen at once
									"Enter", // button name
									"12345", // password
									DS_DATA_ANCHOR.BOTTOM, // data entry anchor [top or bottom]
									false, // fade out on next
									true, // fade out on back
									11, // message to link too for success
									10, // message to link too for fail
									null, // System.Callable function to call at start of message
									null, // System.Callable function to call at end of message
									null, // System.Action function to call at the start of a message
									null, // System.Action function to call at the end of a message
									null); // Callback arguments
		
		
		
		// Screen 10 only sends the player back to the password screen 9.
		DialogUI.API_DialogAddOneButtonScreen(
									dialog, 	// Dialog to attach this screen too.
									10, // id
									portraitToUse, // portrait
									"10th Dialog", // title
									"Thats the wrong password, try again!", // message
									string.Empty, // status HUD message
									6.0f, // show clean background time
									false, // play next sound
									false, // send navigation request
									false, // enable back button
									false, // enable next button
									false, // fade out dialog when click back or next button
									false, // use button text for back button
									"OK...", //button name
									9, // message id to link too.
									null, // System.Callable function to call at start of message
									null, // System.Callable function to call at end of message
									null, // System.Action function to call at the start of a message
									null, // System.Action function to call at the end of a message
									null); // Callback arguments
		
		
		
		
		// Add a next screen with Continue Button:		
		DialogUI.API_DialogAddNextScreen(
									dialog, 	// Dialog to attach this screen too.
									11, // id
									portraitToUse, // portrait
									"11th Dialog!", // title
									"Thats the correct password! Check the console because" + 
									" in this next screen we use callbacks at the start and end!", // message
									string.Empty, // status HUD message
									6.0f, // show clean background time
									false, // play next sound
									false, // send navigation request
									false, // enable back button
									false, // enable next button
									false, // fade out dialog when click back or next button
									false, // use button text for back button
									12, // message id to link too.
									new ICallable[] { new CallbackMethod(CallbackMessageAtStart) }, // System.Callable function to call at start of message
									new ICallable[] { new CallbackMethod(CallbackMessageAtEnd), new CallbackMethod(AnotherCallbackMessageAtEnd) }, // System.Callable function to call at end of message
									null, // System.Action function to call at the start of a message
									null, // System.Action function to call at the end of a message
									null); // Callback arguments
		
		
		
		DialogUI.API_DialogAddNextScreen(
									dialog, 	// Dialog to attach this screen too.
									12, // id
									portraitToUse, // portrait
									"12th Dialog!", // title
									"Now we'll use callbacks using System.Action (Great for C#, JS and Boo)!", // message
									string.Empty, // status HUD message
									6.0f, // show clean background time
									false, // play next sound
									false, // send navigation request
									false, // enable back button
									false, // enable next button
									false, // fade out dialog when click back or next button
									false, // use button text for back button
									13, // message id to link too.
									null, // System.Callable function to call at start of message
									null, // System.Callable function to call at end of message
									CallbackMessageAtStartSA, // System.Action function to call at the start of a message
									CallbackMessageAtEndSA, // System.Action function to call at the end of a message
									null); // Callback arguments
		
		
		
		
		// Screen 13 has a back link to 12 as well as a forward link to 14.
		DialogUI.API_DialogAddPopupScreen(
									dialog, 	// Dialog to attach this screen too.
									13, // id
									"13th Dialog", // title
									"This is a Popup screen! The next screen will show a Title Screen!", // message
									new Vector2(960, 640), // background width/height pixel size
									backgroundPopupImage, // background image
									0.5f, // alpha
									POPUP_OPTIONS.CENTERED, // popup position
									string.Empty, // status HUD message
									20.0f, // show clean background time
									false, // play next sound
									true, // show back button
									false, // show next screen at once
									false, // send navigation request
									"Next", // next button name
									"Back", // back button name
									14, // message id to link too.
									12, // message back to link too.
									null, // System.Callable function to call at start of message
									null, // System.Callable function to call at end of message
									null, // System.Action function to call at the start of a message
									null, // System.Action function to call at the end of a message
									null); // Callback arguments
		
		DialogUI.API_DialogAddTitleScreen(
		                            dialog, 	// Dialog to attach this screen too.
		                            14, // id
		                            "14th Dialog", // title
		                            "The sweet button creates an icon grid!", // message
		                            new Vector2(64, 64), // title font size
		                            new Vector2(64, 128), // message font size
		                            Color.white, // title color
		                            Color.red, // message color
		                            string.Empty, // status HUD message
		                            20.0f, // show clean background time
		                            false, // play next sound
		                            true, // show back button
		                            false, // show next screen at once
		                            false, // send navigation request
									"Sweet!", //button name
									15, // positive
									null, // System.Callable function to call at start of message
									null, // System.Callable function to call at end of message
									null, // System.Action function to call at the start of a message
									null, // System.Action function to call at the end of a message
									null); // Callback arguments
		
		
		// The last callback argument names MyNavigationCallback, so that method's name must not
		// change. The other two strings are the text passed through as its custom arguments.
		DialogUI.API_DialogAddIconGridScreen(
		                                dialog, 	// Dialog to attach this screen too.
		                                15, // id
		                                "15th Dialog", // title
		                                "The Navigation Callback will create a new dialog when you press any icon!", // message
		                                CustomIconGridWindowOptions(), // CustomIconGridWindowOptions();
		                                CustomIconGridLayout(), // CustomIconGridLayout();
		                                new IconGridButtons[] { // For demo we're making custom icon grid buttons to override the internal DialogUI.cs options.
					CreateCustomIconGridButton("Demo Button 1"), // Create Function
					CreateCustomIconGridButton("Demo Button 2"), // Create Function
					CreateCustomIconGridButton("Demo Button 3"), // Create Function
		                                },
		                                string.Empty, // status HUD message
		                                true, // play next sound
		                                true, // background clean
		                                true, // show close button
		                                null, // execute navigation callbacks at the start.
		                                null, // execute navigation callbacks at the end.
		                                null, // CallbackMessageAtStartSA
		                                null, // CallbackMessageAtEndSA
		                         new string[] {"Create Dynamic Dialog At Start", "MyNavigationCallback", "Goodbye Everyone!"}); // Callback arguments
		
		
		
	}
	
	// We can override the default Icon Grid Window Options if we want to do something custom.
	public virtual IconGridWindowOptions CustomIconGridWindowOptions() {
		
		// Only the window size is changed here; every other field keeps the default it gets from
		// the constructor.
		IconGridWindowOptions IG_CustomIconGridWindowOptions = new IconGridWindowOptions();
		
		// Change the icon grid window game options:
		IG_CustomIconGridWindowOptions.IG_WindowSizeX = 1100;
		IG_CustomIconGridWindowOptions.IG_WindowSizeY = 660;
		
		return IG_CustomIconGridWindowOptions;
		
	}
	
	// We can also override the defaut Icon Grid Layout options if we want to do somethign custom.
	public virtual IconGridLayout CustomIconGridLayout() {
		
		IconGridLayout IG_CustomIconGridLayout = new IconGridLayout();
		
		// Change the icon grid layout options:
		IG_CustomIconGridLayout.IG_iconsPerRow = 3; // 3 icons per row.
		// With this set to false, the three demo buttons fill a single row of three with no close
		// icon taking a cell.
		IG_CustomIconGridLayout.IG_firstIconIsCloseButton = false;
		
		return IG_CustomIconGridLayout;
		
	}
	
	// Create a new icon grid button:
	public virtual IconGridButtons CreateCustomIconGridButton(string title) {
		IconGridButtons button = new IconGridButtons();
		button.title = title;
		button.label = title;
		button.buttonIcon = iconGridButton;
		// A nextID of 0 does not link the button to any screen; the button's result is handled by
		// the navigation callback.
		button.nextID = 0;
		return button;
	}
	
	
	// Callback to display log message at the start of a dialog:
	public virtual void CallbackMessageAtStart() {
		Debug.Log("LDC: Callback At Start!");
	}
	
	// Callback to display log message at the end of a dialog:
	public virtual void CallbackMessageAtEnd() {
		Debug.Log("LDC: Callback At End!");
	}
	
	// Another Callback to display log message at the end of a dialog:
	public virtual void AnotherCallbackMessageAtEnd() {
		Debug.Log("LDC: Another callback at end - showing how to use Function Arrays!");
	}
	
	// Callback to display log message at the start of a dialog (via System.Action!):
	public virtual void CallbackMessageAtStartSA() {
		Debug.Log("LDC: Callback At Start! (via System.Action)");
	}
	
	// Callback to display log message at the end of a dialog: (via System.Action!)
	public virtual void CallbackMessageAtEndSA() {
		Debug.Log("LDC: Callback At End! (via System.Action)");
	}
	
	// Navigation callback: logs the clicked button and creates a result dialog.
	public virtual IEnumerator MyNavigationCallback(string[] args) {		
		
		// Exactly five arguments are required. int.Parse throws if args[1] or args[2] is not a
		// whole number, and that stops the coroutine.
		if(args != null && args.Length == 5) {			
			// args[0] = Gameobject name.
			string dialogName = args[0];
			// args[1] = Dialog ID of the dialog that the user clicked a button in.
			int dialogId = int.Parse(args[1]);
			// args[2] = The ID the user clicked.
			int buttonId = int.Parse(args[2]);
			// args[3] = The button name that the user clicked.
			string buttonName = args[3];
			// args[4] = Another custom string you can pass into this callback!
			string customText = args[4];			
			// Debug the results:
			Debug.Log("LDC GameObject Name:" + dialogName + " \n" + 
				          "DialogID: " + dialogId + " \n" + 
				          "ButtonID: " + buttonId + " \n" + 
				          "ButtonName: " + buttonName + " \n" + 
				          "Custom String: " + customText);
			
			// Create a small delay just so we can see the clean screen with sound happen:
			yield return new WaitForSeconds(1.0f);
			
			// In a real game you'd probably have your own system to create a unique result window
			// based on whatever ID they clicked, but for debug I'm just creating a simple
			// result window to show what button you clicked and to give you back the custom string
			// we sent from the dialog itself, so you can see what I mean:
			
			GameObject navigationDialog = DialogUI.API_DialogCreate(true, 1.0f);		
			
					// Add a next screen with Continue Button:		
			DialogUI.API_DialogAddNextScreen(
									navigationDialog, 	// Dialog to attach this screen too.
									1, // id
									null, // portrait
									"Navigation Callback Results", // title
									"Using the dialog named '" + dialogName + "'' (Dialog ID " + 
			         	 				dialogId.ToString() + "), you selected the button '" +
			         	 					buttonName + "' (ButtonID " + buttonId.ToString() +
			         	 					"). You also sent the custom String: " +
			         	 					customText, // message
									string.Empty, // status HUD message
									20.0f, // show clean background time
									false, // play next sound
									false, // send navigation request
									true, // enable back button
									true, // enable next button
									false, // fade out dialog when click back or next button
									false, // use button text for back button
									0, // message id to link too.
									null, // System.Callable function to call at start of message
									null, // System.Callable function to call at end of message
									null, // System.Action function to call at the start of a message
									null, // System.Action function to call at the end of a message
								 new string[0]); // Callback arguments
			
			
		}else {
		
			// Any other argument count only logs this message, so no result dialog is created.
			Debug.Log("Navigation Callback arguments are not valid.");			

		}
	}
	
}
