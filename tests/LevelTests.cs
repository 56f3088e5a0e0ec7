/*
 * Checks the level-complete screen and the in-game intro camera through the player's commands,
 * then reads texts, positions and saved prefs. Finished saves a completed level 3 with 100 money
 * and a 400 score. Game.Play clears only PlayerPrefs and the quit flag, so statics such as
 * Time.timeScale and Menu.islevelcomplete carry over, and a test that checks one sets it first.
 */
using System;
using UnityEngine;
using Xunit;

public class LevelTests
{
	const string Finished = "pref isLevelCompleted true\npref isLevelFailed false\npref unlockLevels 3\npref TotalMoney 100\nset LevelSelection.clickedLevel 3\nset Leveltarget.currentlevel 3\nset Leveltarget.Levelscore 400\nset Leveltarget.Timeseconds 120\n";

	static string Text (string name)
	{
		return Game.Object (name).GetComponent<GUIText> ().text;
	}

	[Fact]
	public void LevelCompleteScoresAndMovesOn ()
	{
		// Zero first, so the 1 checked below is the scene's doing.
		Time.timeScale = 0;
		Menu.islevelcomplete = false;
		Game.Play ("LevelComplete", Finished + "set Leveltarget.Finishedtime 70\nwait 1");
		Assert.Equal (4, PlayerPrefs.GetInt ("unlockLevels"));
		Assert.True (Game.Object ("Levelcomplete").GetComponent<AudioSource> ().isPlaying);
		// With Finishedtime 70 the total is 1000 and cash 1100, the 100 saved plus that total.
		Assert.Equal (new[] { "400", "1000", "1100" }, new[] { Text ("Levelscore"), Text ("Totalscore"), Text ("Cash") });
		Assert.Equal (1100, PlayerPrefs.GetInt ("TotalMoney"));
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (new Rect (0, 0, 100, 50), Game.Object ("level1").GetComponent<GUITexture> ().pixelInset);
		Player.Command ("click Next");
		Assert.True (Menu.islevelcomplete);
		Game.Play ("LevelComplete", Finished + "wait 1\nclick Restart\nwait 0.1");
		Assert.Equal ("Menu", Engine.scene);
	}

	[Fact]
	public void ScoreAndMoneyRules ()
	{
		// At 60 seconds the total is 800 and money 900, or 100 + 800.
		Game.Play ("LevelComplete", Finished + "set Leveltarget.Finishedtime 60\nwait 1");
		Assert.Equal ("800", Text ("Totalscore"));
		Assert.Equal (900, PlayerPrefs.GetInt ("TotalMoney"));
		// A failed level adds no money and unlocks nothing.
		Game.Play ("LevelComplete", Finished + "pref isLevelFailed true\nset Leveltarget.Finishedtime 70\nwait 1");
		Assert.Equal (100, PlayerPrefs.GetInt ("TotalMoney"));
		Assert.Equal (3, PlayerPrefs.GetInt ("unlockLevels"));
	}

	[Theory]
	[InlineData (5, 6)]
	[InlineData (4, 5)]
	public void CurrentLevelUnlocksTheNextOnce (int current, int unlocked)
	{
		// With 5 unlocked, finishing level 5 gives 6, but level 4 leaves 5.
		Game.Play ("LevelComplete", Finished + "pref LevelsUnlocked 5\nset Leveltarget.currentlevel " + current + "\nwait 1");
		Assert.Equal (unlocked, PlayerPrefs.GetInt (gameEnum.LevelsUnlocked));
	}

	[Fact]
	public void NextAfterLevelTenIsNotComplete ()
	{
		Menu.islevelcomplete = true;
		Game.Play ("LevelComplete", Finished + "set Leveltarget.currentlevel 10\nwait 1\nclick Next");
		Assert.False (Menu.islevelcomplete);
	}

}

public class IntroTests
{
	[Fact]
	public void ShotsThenTheFollowCamera ()
	{
		// Two seconds into the 3-second first shot, x going from -20 to 20 sits near 6.67; y and z
		// are the same at both ends.
		Game.Play ("InGame", "wait 2");
		Transform cam = Game.Object ("Camera").transform, train = Game.Object ("Body_Main02").transform;
		Assert.False (Game.Object ("Dashboard").activeSelf);
		Assert.Equal (new[] { 3f, 30f }, new[] { cam.position.y, cam.position.z });
		Assert.InRange (cam.position.x, 6, 7.5);
		Player.Command ("wait 3");
		Assert.Equal (new[] { 8f, 55f }, new[] { cam.position.y, cam.position.z });
		Player.Command ("wait 4");
		Vector3 d = train.position - cam.position;
		double yaw = Math.Atan2 (d.x, d.z) * 180 / Math.PI;
		Assert.InRange (cam.eulerAngles.y, yaw - 1, yaw + 1);
		Player.Command ("wait 3");
		Assert.False (cam.GetComponent<Intro> ().enabled);
		Assert.True (cam.GetComponent<camfollow> ().enabled);
		float z = cam.position.z;
		// camfollow keeps its offset, so moving the train 10 along z moves the camera 10.
		train.position = train.position + new Vector3 (0, 0, 10);
		Player.Command ("wait 0.1");
		Assert.Equal (z + 10, cam.position.z, 3);
	}
}
