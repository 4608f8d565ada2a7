/*
 * Drives the demo program end to end through the same Program.Load and Program.Run entry points
 * that users hit. Each test passes a scene name and text commands such as wait, press, key, type,
 * click and player. It then checks the console output or the current GUI picture. Each test gets
 * its own PlayerPrefs file, which it deletes afterwards. Console output and engine state are
 * global, which is why the assembly disables parallel runs.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program as users do and feeds it commands.
public class DemoTests : IDisposable {
	
	/// <summary>
	/// Collects everything the program prints. Run empties it after each call, so each Run returns
	/// only the new text.
	/// </summary>
	StringWriter output = new StringWriter();
	
	public DemoTests() {
		// Console.SetOut is process-wide. It is safe here only because the tests never overlap.
		Console.SetOut(output);
		// A GUID path gives each test a fresh, empty store, so tokens saved by one test never show
		// up in another.
		PlayerPrefs.file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
	}
	
	public void Dispose() {
		// Removes the file that this test's saves wrote.
		File.Delete(PlayerPrefs.file);
	}
	
	// Loads the scene that args name, runs the commands and returns what was printed since the last call.
	string Run(string[] args, params string[] commands) {
		// Passing null args keeps the current scene and its state, so a test can chain several Run
		// calls on one loaded scene.
		if(args != null) Program.Load(args);
		foreach(string command in commands) Program.Run(command);
		string printed = output.ToString();
		output.GetStringBuilder().Clear();
		return printed;
	}
	
	static string Picture() {
		// Joining with newlines lets one assertion match text that spans consecutive GUI lines, as
		// the button list check below does.
		return string.Join("\n", GUI.picture);
	}
	
	[Fact]
	public void IntroLoadsDynamicDialogsWhenItsDialogEnds() {
		Assert.Contains("Welcome to the dialog demos!", Run(new[] { "Intro" }, "wait 1"));
		Assert.Equal("Intro", Application.loadedLevelName);
		// The second wait makes four seconds in total, which is enough for Intro's dialog to end
		// and the next scene to report itself.
		Assert.Contains(" Current Loaded Scene: Dynamic Dialogs", Run(null, "wait 3"));
	}
	
	[Fact]
	public void EmptyLevelToLoadLoadsNothing() {
		Run(new[] { "Intro" });
		// The field is cleared after the scene loads, but before its dialog has finished.
		GameObject.Find("Move To New Scene").GetComponent<MoveToNewScene>().levelToLoad = string.Empty;
		Assert.DoesNotContain("Error", Run(null, "wait 5"));
		Assert.Equal("Intro", Application.loadedLevelName);
	}
	
	[Fact]
	public void PrintPlayerPrefsResultShowsWhatAnEarlierRunSavedThenGoes() {
		// The key is missing on the first load, and the button presses then save tokens into slot
		// 1 of this test's file.
		Assert.Contains("PLAYERPREFS STRING DOES NOT EXIST: SAVE SLOT 1.TokenA", Run(new[] { "--editor", "Token File Management" }, "press 4", "wait 4", "press 10"));
		// Loading the scene again reads back the values that the first run stored.
		string printed = Run(new[] { "Token File Management" });
		Assert.Contains("KEY: SAVE SLOT 1.TokenA = 1", printed);
		Assert.Contains("KEY: SAVE SLOT 1.TokenC = 3", printed);
		Assert.Contains("PLAYERPREFS STRING DOES NOT EXIST: NO SLOT.Missing", printed);
		// The printing object is gone once it has printed.
		Assert.Null(GameObject.Find("Print PlayerPrefs"));
	}
	
	[Fact]
	public void FpsInfoShowsItsHelp() {
		Assert.Contains("| Left click to talk to characters", Run(new[] { "FPS Demo" }));
	}
	
	[Fact]
	public void NpcShowsItsIconWhenNearAndFacedAndAClickPlaysItsDialog() {
		Assert.Contains("message icon", Run(new[] { "FPS Demo" }, "wait 0.5"));
		// Facing away hides the icon even though the player is still near.
		Run(null, "player 0 0 180", "wait 0.5");
		Assert.DoesNotContain("message icon", Picture());
		// Clicking from this position leaves no dialog running.
		Run(null, "player 0 -3 0", "wait 0.5", "click", "wait 1");
		Assert.True(DialogUI.ended);
		Assert.DoesNotContain("message icon", Picture());
		// Back near and facing the NPC, the icon returns and a click plays the NPC's dialog.
		Run(null, "player 0 0 0", "wait 0.5");
		Assert.Contains("message icon", Picture());
		Assert.Contains("Hello, traveller!", Run(null, "click", "wait 1"));
	}
	
	[Fact]
	public void TokenDemoShowsItsApiButtonsOnlyInTheEditor() {
		Assert.Contains("Set Tokens To 123", Run(new[] { "Token File Management" }));
		// Without --editor, the API variants of the buttons are not drawn.
		Assert.DoesNotContain("(Using The API)", Picture());
		Run(new[] { "--editor", "Token File Management" });
		Assert.Contains("(Using The API)", Picture());
	}
	
	[Fact]
	public void TokenSlotsSaveLoadAndDelete() {
		Run(new[] { "--editor", "Token File Management" }, "press 4", "wait 4");
		Assert.Contains("Saved 3 tokens to SAVE SLOT 1.", Run(null, "press 7", "wait 4"));
		Assert.Contains("The tokens are now A B C.", Run(null, "press 5", "wait 1"));
		Run(null, "wait 3", "press 11");
		Assert.Equal("1", DialogUI.API_GetTokenAsString("TokenA"));
		// Button 2 switches to slot 2, which is empty, so loading reports that nothing is saved
		// there.
		Assert.Contains("No tokens are saved in SAVE SLOT 2.", Run(null, "press 2", "press 11"));
		Assert.Equal("SAVE SLOT 2", GameObject.Find("Token File Management").GetComponent<TokenFileManagementDemo>().currentSaveSlot);
		// Button 1 switches back to slot 1 before deleting from it.
		Assert.Contains("Deleted 3 tokens from SAVE SLOT 1.", Run(null, "press 1", "press 12"));
		Assert.Contains("No tokens are saved in SAVE SLOT 1.", Run(null, "press 11"));
		Assert.False(PlayerPrefs.HasKey("SAVE SLOT 1.TokenA"));
		// A slot set in the inspector is the one used before any slot button.
		Application.LoadLevel("Token File Management");
		// One frame is run so that the scene's objects exist before the slot field is set. A
		// null-args Run then keeps that value.
		Application.RunFrame();
		GameObject.Find("Token File Management").GetComponent<TokenFileManagementDemo>().currentSaveSlot = "SAVE SLOT 3";
		Assert.Contains("Saved 3 tokens to SAVE SLOT 3.", Run(null, "press 10"));
	}
	
	[Fact]
	public void DialogApiDemoKeysSetAndGetTokens() {
		Run(new[] { "Dialog API Demo" }, "key 5", "key 7");
		DialogApiDemo demo = GameObject.Find("Dialog API Demo").GetComponent<DialogApiDemo>();
		Assert.Equal("The Player's Name", demo.tokenValueAsString);
		// The value is preset to 1 so the test can show that key 8 resets it to 0 for a
		// non-numeric token.
		demo.tokenValueAsFloat = 1;
		Assert.Contains("Token 'PlayerName' is not a number", Run(null, "key 8"));
		Assert.Equal(0, demo.tokenValueAsFloat);
		Run(null, "key 6", "key 8");
		Assert.Equal(5, demo.tokenValueAsFloat);
		// The instantiated dialog's text substitutes the numeric token, 5.
		Assert.Contains("Hi 5, I was instantiated.", Run(null, "key 1", "wait 1"));
	}
	
	[Fact]
	public void DialogApiDemoKeysCreatePlayAndStopDialogs() {
		// 2 waits behind the dialog of 1, so a dialog still runs after both would have ended together.
		Run(new[] { "Dialog API Demo" }, "key 1", "key 2", "wait 7");
		Assert.Contains("I was instantiated.", Picture());
		Run(null, "wait 1");
		Assert.True(DialogUI.ended);
		// The dialog clone is destroyed when its dialog ends.
		Assert.Null(GameObject.Find("Dialog(Clone)"));
		Run(null, "key 1", "wait 1", "key 3", "wait 1");
		Assert.Contains("I was triggered.", Picture());
		// Key 9 stops the running dialog and clears its text from the picture.
		Run(null, "key 9");
		Assert.True(DialogUI.ended);
		Assert.DoesNotContain("I was triggered.", Picture());
		Run(null, "key 4", "wait 1");
		Assert.Contains("I was triggered.", Picture());
		// 4 waits while a dialog runs.
		Run(null, "key 1", "key 4", "wait 1");
		Assert.Contains("I was instantiated.", Picture());
		// The triggered dialog appears only after the instantiated one has finished.
		Run(null, "wait 3.5");
		Assert.Contains("I was triggered.", Picture());
	}
	
	[Fact]
	public void TheDynamicConversationRunsToTheNavigationResult() {
		// A pressed button takes effect after its frame is drawn, so a check looks one frame later.
		Run(new[] { "Dynamic Dialogs" }, "wait 1", "type Ann", "press 1", "wait 0.1");
		Assert.Contains("Hi Ann!", Picture());
		// The button label disappears once the button has been pressed.
		Assert.DoesNotContain("[1]", Picture());
		Run(null, "wait 6");
		Assert.Contains("3rd Dialog", Picture());
		Run(null, "press 1", "press 2", "wait 0.1");
		Assert.Contains("you said no", Picture());
		Run(null, "press 1", "press 1", "wait 0.1");
		Assert.Contains("Cool you said yes", Picture());
		Run(null, "press 1", "press 1", "press 3", "type 999", "press 1", "wait 0.1");
		Assert.Contains("wrong password", Picture());
		Run(null, "press 1", "type 12345");
		// The five typed digits are shown masked.
		Assert.Contains("*****", Picture());
		Assert.Contains("LDC: Callback At Start!\n", Run(null, "press 1"));
		string printed = Run(null, "wait 6.1");
		// Both end callbacks run, in array order, before the next dialog's start callback.
		Assert.Contains("LDC: Callback At End!\nLDC: Another callback at end - showing how to use Function Arrays!\nLDC: Callback At Start! (via System.Action)", printed);
		Assert.Contains("LDC: Callback At End! (via System.Action)", Run(null, "wait 6.1"));
		Assert.Contains("popup background", Picture());
		Run(null, "press 1", "wait 0.1");
		Assert.Contains("12th Dialog!", Picture());
		Run(null, "wait 6.1", "press 2", "wait 0.1");
		Assert.Contains("14th Dialog", Picture());
		Run(null, "press 2", "wait 0.1");
		Assert.Contains("[3] Demo Button 3\n[4] Close", Picture());
		printed = Run(null, "press 2", "wait 2.1");
		Assert.Contains("ButtonID: 2 \nButtonName: Demo Button 2 \nCustom String: Goodbye Everyone!", printed);
		Assert.Contains("you selected the button 'Demo Button 2' (ButtonID 2). You also sent the custom String: Goodbye Everyone!", Picture());
	}
	
	[Fact]
	public void DataEntryKeepsMaxCharsAndDigitsForNumeric() {
		// Thirty characters are typed, and only the first 25 are kept.
		Run(new[] { "Dynamic Dialogs" }, "wait 1", "type " + new string('x', 30), "press 1");
		Assert.Equal(new string('x', 25), DialogUI.API_GetTokenAsString("PlayerName"));
		GameObject dialog = DialogUI.API_DialogCreate(true, 0);
		// A numeric entry with a four-character limit is used, so "4x2" keeps only its digits and
		// stores "42".
		DialogUI.API_DialogAddDataEntryScreen(dialog, 1, null, "Age?", string.Empty, false, false, false, false, false, "OK", "Age", DS_DATA_ANCHOR.TOP, DS_DATA_FORMAT.NUMERIC, 4, "Years", 0, null, null, null, null, null);
		Run(null, "wait 0.1", "type 4x2", "press 1");
		Assert.Equal("42", DialogUI.API_GetTokenAsString("Age"));
		Assert.True(DialogUI.ended);
	}
	
	[Fact]
	public void NavigationCallbackWithTheWrongNumberOfArgumentsCreatesNoDialog() {
		Run(new[] { "Dynamic Dialogs" });
		// Stopping all dialogs first means that ended afterwards reflects only the SendMessage
		// call.
		DialogUI.API_StopAllDialogs();
		GameObject.Find("Create Dynamic Dialog At Start").SendMessage("MyNavigationCallback", new string[] { "one", "15" });
		Assert.Contains("Navigation Callback arguments are not valid.", Run(null, "wait 2"));
		Assert.True(DialogUI.ended);
	}
	
}
