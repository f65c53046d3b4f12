/*
 * Tests the level editor scene end to end: OpenEditor builds the editor and seeds the PlayerPrefs
 * key "levellist" with the level list bundled in levels.json, and each test then calls the editor
 * views' methods directly, as their buttons would. Results are checked two ways: through the
 * views' fields and visibility, and through Saved(), which parses "levellist" back into main
 * levels keyed by number. Items reads the rows of the level list, Click feeds a mouse press
 * through the input stub, and most tests end with NoErrors. The bundled data holds five main
 * levels, level 4 with two sub-levels, and the assertions count on that.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class EditorTests : SceneTest
{
	/// <summary>The editor scene with the bundled levels as its saved level list.</summary>
	static void OpenEditor()
	{
		Scene.BuildEditor();
		// The list is the string found at data.JsonData in levels.json, stored as is, so each test
		// starts from the same bundled levels whatever an earlier test saved under this key.
		PlayerPrefs.SetString("levellist", (string)JObject.Parse(Resources.Load<TextAsset>("levels.json").text)["data"]["JsonData"]);
		Run(0.1f);
	}

	static Dictionary<int, MainLevelDetails> Saved()
	{
		// Parses afresh on every call, so it reflects the last save; Json.NET turns the object's
		// string keys into the int level numbers, and changing the result writes nothing back.
		return JsonConvert.DeserializeObject<Dictionary<int, MainLevelDetails>>(PlayerPrefs.GetString("levellist"));
	}

	static List<T> Items<T>() where T : Component
	{
		// Rows are the children of the transform holding LevelListView that carry a T, in child
		// order, so Items<LevelDetailUIItem>()[4] is the fifth row; children without a T are
		// skipped.
		return UI.LevelListView.parent.Cast<Transform>().Select(t => t.GetComponent<T>()).Where(i => i != null).ToList();
	}

	static string[] Lines(string text)
	{
		// Trims each line and drops blank ones, so a trailing newline is not counted as an error
		// line: "a\n\n b \n" gives ["a", "b"].
		return text.Split('\n').Select(l => l.Trim()).Where(l => l != "").ToArray();
	}

	/// <summary>Host: a mouse click at a world point, one frame.</summary>
	static void Click(Vector3 world)
	{
		// The world point goes through the main camera into the screen position the game reads;
		// the input stub only queues the press, and the frame run next sees it, for that frame
		// only.
		Input.mousePosition = Camera.main.WorldToScreenPoint(world);
		Input.SetMouseButtonDown(0);
		Engine.RunFrames(1);
	}

	[Fact]
	public void OpensAMainLevelByNumberAndSavesTheEdit()
	{
		OpenEditor();
		var view = UI.mainLevelView;
		view.OpenLevelEditor(3);
		Assert.Equal("MAIN LEVEL 3", view.title.text);
		Assert.Equal("3", view.levelNoInputField.text);
		Assert.Equal("5", view.noOfBalls.text);
		Assert.Equal("40", view.cannonRotationSpeed.text);
		Assert.Equal("60", view.circleRotationSpeed.text);
		Assert.True(view.isCannonRotating.isOn);
		Assert.False(view.circleRotationDirection.isOn);
		Assert.True(view.cannonRotationDirection.isOn);

		view.noOfBalls.text = "8";
		view.circleRotationDirection.isOn = true;
		// Level 3 already exists, so this save replaces it: the count stays 5, and the untouched
		// cannon speed 40 is kept from the fields.
		view.SaveList();
		var level = Saved()[3];
		Assert.Equal(8, level.totalNoOfBalls);
		// The toggle turned on is saved as CLOCK_WISE.
		Assert.Equal(RotationDirection.CLOCK_WISE, level.circleRotationDirection);
		Assert.Equal(40, level.cannonRotationSpeed);
		Assert.Equal(5, Saved().Count);
		NoErrors();
	}

	[Fact]
	public void ListsOpensEditsAndSavesASubLevel()
	{
		OpenEditor();
		UI.mainLevelView.OpenLevelEditor(4);
		UI.mainLevelView.ShowSubLevelList();
		Run(0.1f);
		Assert.True(Showing(UI.LevelListView));
		Assert.False(Showing(UI.mainLevelView));
		var items = Items<SubLevelDetailUIItem>();
		// Level 4's two sub-levels, listed by number.
		Assert.Equal(new[] { "1", "2" }, items.Select(i => i.LevelNo.text));

		// items[1] is the second row, sub-level 2, which is why the view then shows 2.
		items[1].EditSubLevel();
		var view = UI.subLevelView;
		Assert.True(Showing(view));
		Assert.False(Showing(UI.LevelListView));
		Assert.Equal("SUB LEVEL OF 4", view.title.text);
		Assert.Equal("2", view.levelNoInputField.text);
		Assert.Equal("120", view.circleRotationSpeed.text);
		Assert.Equal("3", view.subLevelTime.text);

		view.subLevelTime.text = "6";
		view.SaveSubLevel();
		Run(0.1f);
		var subLevels = Saved()[4].subLevels;
		Assert.Equal(2, subLevels.Count);
		// subLevels is keyed by sub-level number, so subLevels[2] is sub-level 2, not a list
		// index; saving under number 2 replaced it, leaving the count at 2.
		Assert.Equal(6, subLevels[2].time);
		Assert.Equal(120, subLevels[2].circleRotationSpeed);
		Assert.Equal(4, subLevels[2].mainLevelNo);
		Assert.True(Showing(UI.LevelListView));
		Assert.Equal(2, Items<SubLevelDetailUIItem>().Count);
		NoErrors();
	}

	[Fact]
	public void LevelListEditsDeletesAndPlaysLevels()
	{
		OpenEditor();
		UI.mainLevelView.ShowMainLevelList();
		Run(0.1f);
		Assert.True(Showing(UI.LevelListView));
		Assert.False(Showing(UI.mainLevelView));
		Assert.Equal(new[] { "1", "2", "3", "4", "5" }, Items<LevelDetailUIItem>().Select(i => i.LevelNo.text));
		Assert.Equal("6", Items<LevelDetailUIItem>()[4].NoOfBalls.text);

		// Deleting the fifth row removes level 5 both from storage and from the list.
		Items<LevelDetailUIItem>()[4].DeleteLevel();
		Run(0.1f);
		Assert.False(Saved().ContainsKey(5));
		Assert.Equal(4, Saved().Count);
		Assert.Equal(4, Items<LevelDetailUIItem>().Count);

		// After the delete, row 1 is still level 2, so editing it opens MAIN LEVEL 2.
		Items<LevelDetailUIItem>()[1].EditLevel();
		Assert.True(Showing(UI.mainLevelView));
		Assert.False(Showing(UI.LevelListView));
		Assert.Equal("MAIN LEVEL 2", UI.mainLevelView.title.text);
		Assert.Equal("4", UI.mainLevelView.noOfBalls.text);
		NoErrors();

		UI.mainLevelView.ShowMainLevelList();
		Run(0.1f);
		// Row 2 is level 3; Play stores that number under "kapadi", and after nine seconds the
		// test expects the editor views gone and the main view showing.
		Items<LevelDetailUIItem>()[2].Play();
		Assert.Equal(3, PlayerPrefs.GetInt("kapadi"));
		Run(9);
		Assert.Null(UI.mainLevelView);
		Assert.True(Showing(UI.mainView));
		NoErrors();
	}

	[Fact]
	public void ClicksOnTheRingAddAndRemoveDefaultBalls()
	{
		OpenEditor();
		UI.mainLevelView.OpenLevelEditor(1);
		UI.mainLevelView.AddDefaultBalls();
		Assert.True(Showing(UI.addDefaultBallView));
		Assert.False(Showing(UI.mainLevelView));
		// Two points near the ring: 0.5 right of its centre and 0.6 below it.
		var right = Scene.Ring.transform.position + new Vector3(0.5f, 0, 0);
		var below = Scene.Ring.transform.position + new Vector3(0, -0.6f, 0);

		Click(right);
		Assert.Equal("Default Balls :1", UI.addDefaultBallView.DefaultBallText.text);
		Click(below);
		Assert.Equal("Default Balls :2", UI.addDefaultBallView.DefaultBallText.text);
		// A second click on the right point removes the ball placed there, leaving only the one
		// below, so one child remains under the editor's parent.
		Click(right);
		Assert.Equal("Default Balls :1", UI.addDefaultBallView.DefaultBallText.text);
		Assert.Equal(1, UI.addDefaultBallView.levelEditor.parent.childCount);

		UI.addDefaultBallView.levelEditor.OnBack();
		Assert.True(Showing(UI.mainLevelView));
		Assert.False(Showing(UI.addDefaultBallView));
		Assert.Equal("MAIN LEVEL 1", UI.mainLevelView.title.text);
		UI.mainLevelView.SaveList();
		var ball = Assert.Single(Saved()[1].defaultBallList);
		// The saved ball is the one below, matched to 3 decimal places.
		Assert.Equal(below.x, ball.x, 3);
		Assert.Equal(below.y, ball.y, 3);
		NoErrors();
	}

	[Fact]
	public void ReopensTheLastLevel()
	{
		OpenEditor();
		var view = UI.mainLevelView;
		view.OpenLevelEditor(5);
		view.noOfBalls.text = "9";
		view.SaveList();
		view.noOfBalls.text = "99";
		view.ShowMainLevelList();
		UI.LevelListView.OnBackPressed();
		// Going to the list and back shows the saved 9, not the unsaved 99, so the back step
		// reloads the level from storage.
		Assert.Equal("9", view.noOfBalls.text);

		// Rebuilding the editor reopens level 5, the last one saved, with its saved ball count and
		// its bundled speeds 50 and 80.
		Scene.BuildEditor();
		Run(0.1f);
		view = UI.mainLevelView;
		Assert.Equal("5", view.levelNoInputField.text);
		Assert.Equal("9", view.noOfBalls.text);
		Assert.Equal("50", view.cannonRotationSpeed.text);
		Assert.Equal("80", view.circleRotationSpeed.text);
		view.noOfBalls.text = "12";
		view.SaveList();
		Assert.Equal(12, Saved()[5].totalNoOfBalls);
		Assert.Equal(5, Saved().Count);

		// Each pass saves a new sub-level of level 5 from a fresh sub-level view, then goes back
		// to the list.
		foreach (var number in new[] { "1", "2" })
		{
			view.LoadSubLevelView();
			var sub = UI.subLevelView;
			sub.levelNoInputField.text = number;
			sub.cannonRotationSpeed.text = sub.circleRotationSpeed.text = sub.subLevelTime.text = "5";
			sub.SaveSubLevel();
			UI.LevelListView.OnBackPressed();
		}
		Assert.Equal(new[] { 1, 2 }, Saved()[5].subLevels.Keys);
		// After another rebuild, adding sub-level 3 keeps 1 and 2, so sub-levels saved before the
		// rebuild are still stored.
		Scene.BuildEditor();
		Run(0.1f);
		UI.mainLevelView.LoadSubLevelView();
		var again = UI.subLevelView;
		again.levelNoInputField.text = "3";
		again.cannonRotationSpeed.text = again.circleRotationSpeed.text = again.subLevelTime.text = "5";
		again.SaveSubLevel();
		UI.mainLevelView.SaveList();
		Assert.Equal(new[] { 1, 2, 3 }, Saved()[5].subLevels.Keys);
		NoErrors();
	}

	[Fact]
	public void UploadsTheLevelListAndShowsItsStatus()
	{
		OpenEditor();
		var view = UI.mainLevelView;
		view.OpenLevelEditor(1);
		view.noOfBalls.text = "7";
		view.SaveList();
		// The first upload goes to Scene.Server, whose Uploaded holds the body it received; status
		// and body are read before the server is stopped.
		view.UpdateLevel();
		Run(0.1f);
		string status = view.errorMsg.text, uploaded = Scene.Server.Uploaded;
		Scene.Server.Stop();
		Scene.Server = null;
		// With no server the same upload fails, and the message changes to the failure text.
		view.UpdateLevel();
		Run(0.1f);

		Assert.Equal("Level Updated TO Server", status);
		Assert.Equal(7, JsonConvert.DeserializeObject<Dictionary<int, MainLevelDetails>>(uploaded)[1].totalNoOfBalls);
		// The uploaded body is exactly the stored level list string, including the save above.
		Assert.Equal(PlayerPrefs.GetString("levellist"), uploaded);
		Assert.Equal("Upload Failed! try Again", view.errorMsg.text);
	}

	[Fact]
	public void EmptyFieldsAreReportedEachOnItsOwnLine()
	{
		OpenEditor();
		var view = UI.mainLevelView;
		// With every field empty, each empty field gets its own line: four lines.
		view.SaveList();
		Assert.Equal(4, Lines(view.errorMsg.text).Length);
		Assert.Contains("levelNo is empty", view.errorMsg.text);
		view.levelNoInputField.text = "9";
		view.cannonRotationSpeed.text = view.circleRotationSpeed.text = "10";
		view.SaveList();
		// With three fields filled only the ball count is reported, and level 9 is not saved while
		// any field is empty.
		Assert.Equal(new[] { "noOfBalls is empty" }, Lines(view.errorMsg.text));
		Assert.False(Saved().ContainsKey(9));
		view.noOfBalls.text = "3";
		view.SaveList();
		// A save with no empty field clears the message and stores the new level 9.
		Assert.Equal("", view.errorMsg.text);
		Assert.True(Saved().ContainsKey(9));

		view.OpenLevelEditor(4);
		view.LoadSubLevelView();
		var sub = UI.subLevelView;
		sub.SaveSubLevel();
		// The sub-level view reports its four empty fields the same way; with the time still
		// missing, level 4 keeps its two sub-levels.
		Assert.Equal(4, Lines(sub.errorMsg.text).Length);
		Assert.Contains("subLevelTime is empty", sub.errorMsg.text);
		sub.levelNoInputField.text = "3";
		sub.cannonRotationSpeed.text = sub.circleRotationSpeed.text = "10";
		sub.SaveSubLevel();
		Assert.Equal(new[] { "subLevelTime is empty" }, Lines(sub.errorMsg.text));
		Assert.Equal(2, Saved()[4].subLevels.Count);
	}

	[Fact]
	public void SaveAddsANewNumberAndReplacesAnExistingOne()
	{
		// A sub-level added to a level opened by number, then one replaced; then the same for main levels.
		OpenEditor();
		var view = UI.mainLevelView;
		view.OpenLevelEditor(4);
		view.LoadSubLevelView();
		var sub = UI.subLevelView;
		sub.levelNoInputField.text = "3";
		sub.cannonRotationSpeed.text = sub.circleRotationSpeed.text = "10";
		sub.subLevelTime.text = "4";
		sub.SaveSubLevel();
		// Number 3 is new, so it is added: three sub-levels, while the count of main levels stays
		// 5.
		Assert.Equal(3, Saved()[4].subLevels.Count);
		Assert.Equal(4, Saved()[4].subLevels[3].time);
		Assert.Equal(5, Saved().Count);
		sub.levelNoInputField.text = "1";
		sub.subLevelTime.text = "9";
		sub.SaveSubLevel();
		// Number 1 exists, so it is replaced; its circle speed 10 comes from the fields still set
		// for sub-level 3.
		Assert.Equal(3, Saved()[4].subLevels.Count);
		Assert.Equal(9, Saved()[4].subLevels[1].time);
		Assert.Equal(10, Saved()[4].subLevels[1].circleRotationSpeed);

		view.OpenLevelEditor(2);
		view.noOfBalls.text = "8";
		view.SaveList();
		Assert.Equal(5, Saved().Count);
		Assert.Equal(8, Saved()[2].totalNoOfBalls);
		view.levelNoInputField.text = "12";
		view.noOfBalls.text = "11";
		view.SaveList();
		// Changing the number to 12 saves a new level and leaves level 2 as saved before.
		Assert.Equal(6, Saved().Count);
		Assert.Equal(11, Saved()[12].totalNoOfBalls);
		Assert.Equal(8, Saved()[2].totalNoOfBalls);

		// Level 2 opened and saved as level 4: level 4 takes the values and keeps its sub-levels; level 2 stays.
		view.OpenLevelEditor(2);
		view.levelNoInputField.text = "4";
		view.SaveList();
		Assert.Equal(6, Saved().Count);
		Assert.Equal(8, Saved()[4].totalNoOfBalls);
		Assert.Equal(3, Saved()[4].subLevels.Count);
		Assert.Equal(2, Saved()[2].levelNo);
		Assert.Equal(8, Saved()[2].totalNoOfBalls);
	}
}
