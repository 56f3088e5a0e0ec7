// The start: does the Unity player's part for the game's scripts and no more. It lays out each scene's objects with
// blank art, loads the scene named (Menu unless one is given), then reads one command a line and runs the frames.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Player
{
	// Kept across scenes, as in the game: InAppPurchaseManager subscribes to static events and never leaves them.
	static GameObject purchases;

	public static void Main (string[] args)
	{
		Start (args.Length > 0 ? args [0] : "Menu");
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null)
			Command (line);
	}

	public static void Start (string scene)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.scenes ["Menu"] = Menu;
		Engine.scenes ["LevelComplete"] = LevelComplete;
		Engine.scenes ["InGame"] = InGame;
		Engine.Load (scene);
	}

	public static void Command (string line)
	{
		string[] w = line.Trim ().Split (' ', 3, StringSplitOptions.RemoveEmptyEntries);
		string arg = w.Length > 1 ? line.Trim ().Substring (w [0].Length).Trim () : "";
		GameObject named = Engine.objects.LastOrDefault (o => o.name == arg);
		switch (w.Length > 0 ? w [0] : "") {
		case "wait" when float.TryParse (arg, out float seconds):
			for (int i = (int)Math.Round (seconds / Engine.step); i > 0 && !Engine.quit; i--)
				Engine.Frame ();
			break;
		case "click" when named?.GetComponent<GUITexture> () != null:
			Rect r = named.GetComponent<GUITexture> ().GetScreenRect ();
			Engine.Frame (null, new Vector3 (r.x + r.width / 2, r.y + r.height / 2, 0));
			break;
		case "key" when arg == "escape":
			Engine.Frame (KeyCode.Escape);
			break;
		case "pref" when w.Length == 3:
			if (int.TryParse (w [2], out int n))
				PlayerPrefs.SetInt (w [1], n);
			else
				PlayerPrefs.SetString (w [1], w [2]);
			break;
		case "set" when w.Length == 3 && Set (w [1], w [2]):
			break;
		case "load":
			Engine.Load (arg);
			break;
		case "show" when named != null:
			GUITexture texture = named.GetComponent<GUITexture> ();
			GUIText text = named.GetComponent<GUIText> ();
			Console.WriteLine (named.name + ": " + (named.activeInHierarchy ? "active" : "inactive") + ", position " + named.transform.position + ", rotation " + named.transform.eulerAngles
				+ (texture == null ? "" : ", screen rect " + texture.GetScreenRect () + ", alpha " + texture.color.a) + (text == null ? "" : ", text " + text.text)
				+ ", behaviours: " + string.Join (", ", named.components.OfType<Behaviour> ().Select (b => b.GetType ().Name + (b.enabled ? " on" : " off"))));
			break;
		case "prefs":
			foreach (var pref in PlayerPrefs.saved)
				Console.WriteLine (pref.Key + " = " + pref.Value);
			break;
		default:
			Console.WriteLine ("Unknown command or name: " + line.Trim ());
			break;
		}
	}

	// Sets a public field of one of the game's own classes: a static one, or the one on its object in the scene.
	static bool Set (string target, string value)
	{
		string[] parts = target.Split ('.');
		Type type = typeof (Newmenu).Assembly.GetType (parts [0]);
		FieldInfo field = parts.Length == 2 ? type?.GetField (parts [1]) : null;
		object owner = field == null || field.IsStatic ? null : Engine.objects.Select (o => o.GetComponent (type)).FirstOrDefault (c => c != null);
		if (field == null || (!field.IsStatic && owner == null))
			return false;
		try {
			field.SetValue (owner, Convert.ChangeType (value, field.FieldType, CultureInfo.InvariantCulture));
			return true;
		} catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException) {
			return false;
		}
	}

	// One object a line: name, kind (T a GUITexture with a blank 100x50 inset, X a GUIText, G neither), x and y in
	// the viewport, and its parent when not the root.
	static void Lay (GameObject root, string table)
	{
		foreach (string line in table.Split ('\n', StringSplitOptions.RemoveEmptyEntries)) {
			string[] w = line.Trim ().Split (' ');
			GameObject o = new GameObject (w [0]);
			o.transform.SetParent (w.Length > 4 ? Engine.objects.Last (p => p.name == w [4]).transform : root.transform);
			o.transform.localPosition = new Vector3 (float.Parse (w [2]), float.Parse (w [3]), 0);
			if (w [1] == "T")
				o.AddComponent<GUITexture> ().pixelInset = new Rect (-50, -25, 100, 50);
			if (w [1] == "X")
				o.AddComponent<GUIText> ();
		}
	}

	// Adds a behaviour with its public object fields pointed at the scene's objects named after them.
	static T Add<T> (GameObject o) where T : MonoBehaviour, new ()
	{
		T b = o.AddComponent<T> ();
		foreach (FieldInfo f in typeof (T).GetFields (BindingFlags.Public | BindingFlags.Instance)) {
			GameObject named = Engine.objects.LastOrDefault (n => n.name == f.Name);
			if (named != null && f.FieldType == typeof (GameObject))
				f.SetValue (b, named);
			else if (named != null && typeof (Component).IsAssignableFrom (f.FieldType))
				f.SetValue (b, named.GetComponent (f.FieldType));
		}
		return b;
	}

	static Transform Point (string name, float x, float y, float z)
	{
		GameObject o = new GameObject (name);
		o.transform.position = new Vector3 (x, y, z);
		return o.transform;
	}

	// The menu's elements where they wait before sliding in: apart once shown, the popup parked, the settings page up.
	static void Menu ()
	{
		if (purchases == null) {
			purchases = new GameObject ("InAppPurchaseManager");
			purchases.AddComponent<InAppPurchaseManager> ();
			Engine.kept.Add (purchases);
		}
		new GameObject ("gameConfigs").AddComponent<gameConfigs> ();
		GameObject plus = new GameObject ("PlusButtonsAPIExample");
		new GameObject ("WebViewExit").AddComponent<WebViewExit> ();
		GameObject root = new GameObject ("Newmenu");
		root.AddComponent<AudioSource> ();
		Lay (root, @"dummy T .5 .5
			bg T .5 .5
			Tittle T .5 1.5
			topbar T .5 1.5
			skilltext X .3 1.5
			totalcoins X .6 1.5
			settingsbutton T 1.5 .93
			fb T -1.5 .5
			gplus G -1.5 0
			plusone T .05 .5 gplus
			noads T -1.5 .7
			leaderboard T .07 -1.5
			achievements T .21 -1.5
			store T .35 -1.5
			moregames T .49 -1.5
			play T .63 -1.5
			signin T .9 .5
			signout T .9 .5
			sounddummy T .53 .315
			sbg G 0 1
			soundbutton T .5 .315 sbg
			settings_home T .77 -1.5
			settings_moregames T .91 -1.5
			Quitpopup G 0 10
			yes T .4 .4 Quitpopup
			no T .6 .4 Quitpopup");
		GameObject.Find ("gplus").SetActive (false);
		Add<PlusButtonsAPIExample> (plus);
		Newmenu menu = Add<Newmenu> (root);
		menu.buttonsound = new AudioClip ();
		menu.ScreenWidth = Screen.width;
		menu.ScreenHeight = Screen.height;
	}

	static void LevelComplete ()
	{
		new GameObject ("Leveltarget").AddComponent<Leveltarget> ();
		GameObject root = new GameObject ("Levelcomplete");
		root.AddComponent<AudioSource> ();
		Lay (root, @"Levelscore X -1 .6
			Totalscore X -1 .5
			Cash X -1 .4
			Bg T .5 .5
			Next T .8 -1
			Moregames T .5 -1
			Restart T .2 -1
			Scorepopup T .5 -1
			Gametext T .5 1.5
			Facebook T .5 -1
			runrun3d2Gui T .5 -1
			Levelgroup G .5 .75
			level1 T -.1 0 Levelgroup
			level2 T .1 0 Levelgroup");
		Add<Levelcomplete> (root);
	}

	static void InGame ()
	{
		Point ("Body_Main02", 0, 1, 40);
		new GameObject ("Dashboard").AddComponent<GUITexture> ();
		Intro intro = new GameObject ("Camera").AddComponent<Intro> ();
		intro.gameObject.AddComponent<camfollow> ().enabled = false;
		intro.animTime = 3;
		intro.animFromPosses = new[] { Point ("from1", -20, 3, 30), Point ("from2", 20, 8, 55), Point ("from3", -10, 15, 20) };
		intro.animPosses = new[] { Point ("to1", 20, 3, 30), Point ("to2", -20, 8, 55), Point ("to3", 10, 6, 25) };
	}
}
