/*
 * Checks the menu by commands: Game.Run for a fresh process where something happens once a run,
 * Game.Play for the rest. Most tests wait 3 seconds first so the buttons answer, then click, press
 * Escape or set fields and read output lines, positions, page flags and prefs. A button clicked
 * too early, or off its page, must do nothing.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void StartUpShowsTheMenu ()
	{
		// Saved money 1500 shows as is, 8 unlocked levels read as skill 3, and totalcoins slides
		// from y 1.5 to 0.93.
		string output = Game.Run ("pref TotalMoney 1500\npref unlockLevels 8\nwait 3\nshow totalcoins\nshow skilltext\nshow signout\nshow signin\nshow plusone\nshow dummy\nshow play\nclick nosuchbutton\n");
		Assert.Contains ("totalcoins: active, position (0.6, 0.93, 0), rotation (0, 0, 0), text 1500", output);
		Assert.Contains ("skilltext: active, position (0.3, 0.93, 0), rotation (0, 0, 0), text 3", output);
		Assert.Contains ("signout: active", output);
		Assert.Contains ("signin: inactive", output);
		Assert.Contains ("plusone: active, position (0.05, 0.5, 0)", output);
		Assert.Contains ("alpha 0,", output);
		Assert.Contains ("play: active, position (0.63, 0.13, 0)", output);
		Assert.Contains ("Unknown command or name: click nosuchbutton", output);
	}

	[Fact]
	public void SignInAndAdsOnceARun ()
	{
		// Three Menu loads in one run must authenticate and start ads just once each.
		string output = Game.Run ("wait 1\nload Menu\nwait 1\nclick play\nload Menu\nwait 1\n");
		Assert.Equal (1, Game.Count (output, "[play games] authenticate"));
		Assert.Equal (1, Game.Count (output, "[ads] Initialize YOUR_UNITY_ADS_GAME_ID"));
	}

	[Theory]
	[InlineData (3, "1")]
	[InlineData (4, "2")]
	[InlineData (6, "2")]
	[InlineData (7, "3")]
	[InlineData (11, "3")]
	[InlineData (12, "4")]
	[InlineData (15, "4")]
	[InlineData (16, "5")]
	public void SkillFollowsUnlockedLevels (int unlocked, string skill)
	{
		Game.Play ("Menu", "pref unlockLevels " + unlocked + "\nwait 0.1");
		Assert.Equal (skill, Game.Object ("skilltext").GetComponent<GUIText> ().text);
	}

	[Fact]
	public void InsetsScaleFromTheDesignSize ()
	{
		Game.Play ("Menu", "set Newmenu.ScreenWidth 640\nset Newmenu.ScreenHeight 360\nwait 0.1");
		// On 640 by 360 the 100 by 50 play inset doubles, still centred; bg grows to 1408 by 792,
		// 2.2 times the screen.
		Assert.Equal (new Rect (-100, -50, 200, 100), Game.Object ("play").GetComponent<GUITexture> ().pixelInset);
		Assert.Equal (new Rect (-640, -360, 1408, 792), Game.Object ("bg").GetComponent<GUITexture> ().pixelInset);
	}
}

public class MenuJobTests
{
	[Fact]
	public void PlayStoreAndMoreGames ()
	{
		// Play loads TrainSelection between 0.28 and 0.32 seconds after the click.
		string output = Game.Play ("Menu", "wait 3\nclick play\nwait 0.28");
		Assert.DoesNotContain ("LoadLevel", output);
		Assert.Contains ("LoadLevel TrainSelection\nScene 'TrainSelection' is not in this build", Game.Play ("Menu", "wait 3\nclick play\nwait 0.32"));
		// Store sets JStore.store at once but loads its scene only after a delay, done by 0.22
		// seconds, while moregames opens its page straight away.
		output = Game.Play ("Menu", "wait 3\nclick store\nclick moregames");
		Assert.Equal (1, JStore.store);
		Assert.Contains ("OpenURL market://search?q=pub:Sample Studio", output);
		Assert.DoesNotContain ("LoadLevel", output);
		Assert.Contains ("LoadLevel Store", Game.Play ("Menu", "wait 3\nclick store\nwait 0.22"));
	}

	[Fact]
	public void SettingsAndSound ()
	{
		// Muting sets volume 0, saves False and moves sounddummy from 0.53 to 0.57; a second click
		// undoes all three.
		string output = Game.Play ("Menu", "wait 3\nclick settingsbutton\nwait 0.7\nclick soundbutton");
		Assert.Equal (0, AudioListener.volume);
		Assert.Equal ("False", PlayerPrefs.GetString ("sound"));
		Assert.Equal (0.57f, Game.Object ("sounddummy").transform.position.x);
		Player.Command ("click soundbutton");
		Assert.Equal (1, AudioListener.volume);
		Assert.Equal ("True", PlayerPrefs.GetString ("sound"));
		Assert.Equal (0.53f, Game.Object ("sounddummy").transform.position.x);
		Player.Command ("click settings_moregames");
		Player.Command ("click settings_home");
		Player.Command ("wait 2");
		Assert.True (Newmenu.instance.menupage);
		Assert.False (Newmenu.instance.settingspage);
	}

	[Fact]
	public void ExitDialog ()
	{
		Game.Play ("Menu", "wait 3\nkey escape\nwait 0.5");
		Assert.True (Newmenu.instance.exitpage);
		// Escape brings Quitpopup from y 10 to 0, so yes, at local 0.4, sits at 0.4; no sends it
		// back to 10.4.
		Assert.Equal (0.4f, Game.Object ("yes").transform.position.y);
		Player.Command ("click no");
		Player.Command ("wait 2");
		Assert.Equal (10.4f, Game.Object ("yes").transform.position.y);
		Assert.True (Newmenu.instance.menupage);
		Assert.False (Newmenu.instance.exitpage);
		Player.Command ("key escape");
		Player.Command ("wait 0.5");
		Player.Command ("click yes");
		Assert.True (Engine.quit);
	}

	[Fact]
	public void PlayGamesSignOutSignInAndScreens ()
	{
		// Setting the flag after signout makes the next Play's sign-in open achievements; it is
		// reset at once since it is static.
		string output = Game.Play ("Menu", "pref PGSSignedIn 1\nwait 3\nclick signout\nset GameConfigs2015.ShowAchievementsOnSignIn true");
		Assert.Contains ("[play games] signOut", output);
		Assert.False (PlayerPrefs.HasKey ("PGSSignedIn"));
		Assert.True (Game.Object ("signin").activeSelf);
		Assert.False (Game.Object ("signout").activeSelf);
		output = Game.Play ("Menu", "wait 3\nclick signin\nwait 0.1\nclick leaderboard");
		GameConfigs2015.ShowAchievementsOnSignIn = false;
		// The sign-in answer comes a frame later, then achievements open before the clicked
		// leaderboard.
		Assert.Contains ("[play games] authenticate\nsignin\n[play games] showAchievements\n[play games] showLeaderboards", output);
		Assert.True (Game.Object ("signout").activeSelf);
		Assert.False (Game.Object ("signin").activeSelf);
	}

	[Fact]
	public void FacebookShareEscapesEachValue ()
	{
		string output = Game.Play ("Menu", "wait 3\nclick fb");
		// Each query value is URL-escaped, such as colons and slashes as %3A and %2F and spaces as
		// +.
		Assert.Contains ("OpenURL http://www.facebook.com/dialog/feed?app_id=YOUR_FACEBOOK_APP_ID&link=https%3A%2F%2Fplay.google.com%2Fstore%2Fapps%2Fdetails%3Fid%3Dcom.mellelix.trainsimulator2018&name=Trains&caption=Get+it+on+Google+Play&", output);
	}

	[Fact]
	public void EscapeOnEachPage ()
	{
		Game.Play ("Menu", "wait 3\nclick settingsbutton\nwait 0.7\nkey escape\nwait 2");
		Assert.True (Newmenu.instance.menupage);
		Assert.False (Newmenu.instance.settingspage);
		Assert.Equal (10.4f, Game.Object ("yes").transform.position.y);
		Game.Play ("Menu", "wait 3\nkey escape\nwait 0.5");
		Assert.False (Newmenu.instance.menupage);
		Player.Command ("key escape");
		Player.Command ("wait 2");
		Assert.True (Newmenu.instance.menupage);
	}

	[Fact]
	public void ButtonsReactOnlyOnTheirPage ()
	{
		// settings_moregames and yes are off their pages, and play is clicked from settings, so
		// nothing opens, loads or quits.
		string output = Game.Play ("Menu", "wait 3\nclick settings_moregames\nclick yes\nclick settingsbutton\nwait 0.7\nclick play\nwait 0.5");
		Assert.DoesNotContain ("OpenURL", output);
		Assert.DoesNotContain ("LoadLevel", output);
		Assert.False (Engine.quit);
		Game.Play ("Menu", "wait 1\nclick play\nwait 0.5");
		Assert.Equal ("Menu", Engine.scene);
	}
}
