/*
 * Runs the main menu scene: it scales every child GUITexture from a reference resolution to the
 * real screen, slides the menu widgets in with iTween, and turns taps into actions such as opening
 * the settings panel, signing in or out of Google Play Games, showing leaderboards, starting a
 * purchase, or loading the Store or TrainSelection scene. Three flags, menupage, settingspage and
 * exitpage, decide which group of buttons Update listens to, and the show coroutines set them true
 * only after their slide has had time to finish. Sign-in state reaches the buttons through
 * CheckGoogleSignin, which is called from Start, from the GPGManager events hooked in OnEnable,
 * and from a one-second poll after sign-out. The sound toggle drives the global listener volume
 * and is saved to PlayerPrefs.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using Prime31;

public class Newmenu : MonoBehaviour
{
		/// <summary>
		/// Awake sets this, so it points at the menu that woke most recently.
		/// </summary>
		public static Newmenu instance;
		public GUITexture dummy;
		/// <summary>
		/// Static, so the value outlives scene loads; ShowMenu sets it to 2.
		/// </summary>
		public static int firsttime = 1;
		public AudioClip buttonsound;
		public GameObject Quitpopup;
		public GUITexture yes;
		public GUITexture no;
		/// <summary>
		/// Update reacts to taps and Escape only for a page whose flag is true.
		/// </summary>
		public bool menupage;
		public bool settingspage;
		public bool exitpage;
		/// <summary>
		/// Static, so the on or off choice lasts across scene loads; CheckSound applies it.
		/// </summary>
		public static bool sound = true;
		public GameObject sbg;
		public GUITexture settings_home;
		public GUITexture settings_moregames;
		public GUITexture sounddummy;
		public GUITexture soundbutton;
		public GameObject topbar;
		public GUIText totalcoins;
		public GUIText skilltext;
		public GUITexture settingsbutton;
		public GUITexture fb;
		public GUITexture leaderboard;
		public GUITexture achievements;
		public GUITexture store;
		public GUITexture moregames;
		public GUITexture play;
		public GUITexture noads;
		public GameObject gplus;
		public GUITexture signin;     
		public GUITexture signout;
		public GUITexture bg;
		/// <summary>
		/// Ratios of the reference size to one texture's authored inset, overwritten for each
		/// texture in SetUIResolution.
		/// </summary>
		private float DivideX;
		private float DivideY; 
		private float DivideWidth;
		private float DivideHeight;
		/// <summary>
		/// Reference resolution the insets were authored at; every inset is rescaled by the real
		/// screen size relative to these.
		/// </summary>
		public float ScreenWidth;
		public float ScreenHeight;
		public GUITexture[] allTextures;
		public GUITexture Tittle;

	void OnEnable ()
	{
		// Each handler added here is removed in OnDisable, so a disabled or destroyed menu gets no
		// callbacks.
		GPGManager.authenticationSucceededEvent += HandleauthenticationSucceededEvent;
		GPGManager.authenticationFailedEvent += HandleauthenticationFailedEvent;
		// A sign-out from any source swaps the sign-in and sign-out buttons back.
		GPGManager.userSignedOutEvent += CheckGoogleSignin;
	}

	void HandleauthenticationFailedEvent (string obj)
	{
		Debug.Log ("Authentication failed :: " + obj);
	}


	void OnDisable ()
	{
		GPGManager.authenticationSucceededEvent -= HandleauthenticationSucceededEvent;
		GPGManager.authenticationFailedEvent -= HandleauthenticationFailedEvent;
		GPGManager.userSignedOutEvent -= CheckGoogleSignin;
	}

	void HandleauthenticationSucceededEvent (string obj)
	{
		CheckGoogleSignin ();
		// The buttons are refreshed before GameConfigs2015 decides whether the achievement or
		// leaderboard screens open.
		if (GameConfigs2015.ShowAchievementsOnSignIn) {
			GSConfig.ShowAchievements ();
		}
		if (GameConfigs2015.ShowLeaderBoardsOnSignIn) {
			GSConfig.ShowLeaderBoard ();
		}
	}

	void Awake ()
	{
		instance = this;

		// playgame is static, so while it stays true, reloading the menu scene does not try to
		// sign in automatically again.
		if (!playgame) {
			if (!PlayGameServices.isSignedIn ()) {
				PlayGameServices.authenticate ();
			}
			playgame = true;
		
		}

		if (gameConfigs.mee) {
			PlusButtonsAPIExample.mee.ShoweButtons ();
		}
		
		CheckSound ();
		menupage = false;
		settingspage = false;
		exitpage = false;

		// Parks the quit popup at y 10, far outside the 0 to 1 viewport range the other widgets
		// use, so it starts out of view.
		Quitpopup.transform.position = new Vector3 (0f, 10f, 0f);
		
	}

	public static bool playgame;

	void Start ()
	{
		if (!Advertisement.isInitialized) {
			// The false argument turns test mode off; the check keeps a reloaded menu from
			// initializing again.
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
		}
		
		// Collected before scaling; the no-argument GetComponentsInChildren skips inactive
		// children.
		allTextures = transform.GetComponentsInChildren<GUITexture> ();		
		SetUIResolution ();
		// Set after SetUIResolution, so the background ignores the reference scaling and is sized
		// from the real screen at 1.1 times its width and height, offset half a screen down and
		// left.
		bg.pixelInset = new Rect (-Screen.width / 2, -Screen.height / 2, Screen.width * 1.1f, Screen.height * 1.1f);	
		
		CheckGoogleSignin ();

		// Fonts are 3 percent of screen width, truncated: a 1280-pixel-wide screen gives 38.
		skilltext.fontSize = (int)(Screen.width * 0.03f);
		totalcoins.fontSize = (int)(Screen.width * 0.03f);
		
		// GetInt returns 0 for a missing key, so a new player sees 0 coins.
		totalcoins.text = PlayerPrefs.GetInt ("TotalMoney").ToString ();
		// The tests run in order and each later match overwrites the text: unlockLevels 0 to 3
		// shows 1, 4 to 6 shows 2, 7 to 11 shows 3, 12 to 15 shows 4, 16 or more shows 5; for
		// example 9 passes only the first test and shows 3.
		skilltext.text = "1";
		if (PlayerPrefs.GetInt ("unlockLevels") >= 4) {
			skilltext.text = "2";
		}
		
		if (PlayerPrefs.GetInt ("unlockLevels") >= 7) {
			skilltext.text = "3";
		}
		
		if (PlayerPrefs.GetInt ("unlockLevels") >= 12) {
			skilltext.text = "4";
		}
		
		if (PlayerPrefs.GetInt ("unlockLevels") >= 16) {
			skilltext.text = "5";
		}	
		iTween.FadeTo (dummy.gameObject, iTween.Hash ("alpha", 0, "delay", 0.2f));		
		// Both pages start hidden, then the menu slides in.
		StartCoroutine ("HideMenuElements");
		StartCoroutine ("HideSettingspage");
		// HideMenuElements clears menupage after 0.5 s and ShowMenuElements sets it after 1.9 s,
		// so although both start in this frame the menu ends up accepting taps.
		ShowMenu ();
	}

	public void ShowMenu ()
	{
		StartCoroutine ("ShowMenuElements");
		firsttime = 2;
	}

	IEnumerator ShowMenuElements ()
	{

		// Targets are viewport fractions; durations rise from 0.5 s to 1.9 s, so the widgets
		// arrive one after another.
		iTween.MoveTo (Tittle.gameObject, iTween.Hash ("y", 0.81f, "time", 0.5, "easeType", iTween.EaseType.linear));
		iTween.MoveTo (topbar, iTween.Hash ("y", 0.94f, "time", 0.5, "easeType", iTween.EaseType.linear));
		iTween.MoveTo (skilltext.gameObject, iTween.Hash ("y", 0.93f, "time", 0.5, "easeType", iTween.EaseType.linear));
		iTween.MoveTo (totalcoins.gameObject, iTween.Hash ("y", 0.93f, "time", 0.5, "easeType", iTween.EaseType.linear));

		iTween.MoveTo (settingsbutton.gameObject, iTween.Hash ("x", 0.96f, "time", 0.5, "easeType", iTween.EaseType.linear));
		iTween.MoveTo (fb.gameObject, iTween.Hash ("x", 0.16f, "time", 0.7, "easeType", iTween.EaseType.linear));

		iTween.MoveTo (gplus, iTween.Hash ("x", 0.00f, "time", 0.9, "easeType", iTween.EaseType.linear));		
		iTween.MoveTo (noads.gameObject, iTween.Hash ("x", 0.06f, "time", 0.5, "easeType", iTween.EaseType.linear));
		
		iTween.MoveTo (leaderboard.gameObject, iTween.Hash ("y", 0.13f, "time", 1.1, "easeType", iTween.EaseType.linear));		
		iTween.MoveTo (achievements.gameObject, iTween.Hash ("y", 0.13f, "time", 1.3, "easeType", iTween.EaseType.linear));
		iTween.MoveTo (store.gameObject, iTween.Hash ("y", 0.11f, "time", 1.5, "easeType", iTween.EaseType.linear));
		iTween.MoveTo (moregames.gameObject, iTween.Hash ("y", 0.13f, "time", 1.7, "easeType", iTween.EaseType.linear));
		
		iTween.MoveTo (play.gameObject, iTween.Hash ("y", 0.13f, "time", 1.9, "easeType", iTween.EaseType.linear));
		
		// The wait matches the slowest tween, the play button's 1.9 s, so menu taps count only
		// once every button has arrived.
		yield return new WaitForSeconds (1.9f);
		menupage = true;
	}

	void SetUIResolution ()
	{

		// Example: with ScreenWidth 800 and an inset x of 100, DivideX is 8, so on a 1600-pixel
		// screen x becomes 200; width, y and height scale the same way. A zero component gives an
		// infinite ratio and stays 0.
		foreach (GUITexture gui in allTextures) {
			DivideX = ScreenWidth / gui.pixelInset.x;
			DivideY = ScreenHeight / gui.pixelInset.y;
			DivideWidth = ScreenWidth / gui.pixelInset.width;
			DivideHeight = ScreenHeight / gui.pixelInset.height;
			gui.pixelInset = new Rect (Screen.width / DivideX, Screen.height / DivideY, Screen.width / DivideWidth, Screen.height / DivideHeight);

		}
	}

	void waitAndCheckImage ()
	{
		// Polls each second while no PGSSignedIn key exists but the service still reports a
		// session, the state right after the sign-out tap deletes the key; once either changes,
		// the buttons are refreshed.
		if (!PlayerPrefs.HasKey ("PGSSignedIn") && PlayGameServices.isSignedIn ()) {
			Invoke ("waitAndCheckImage", 1.0f);
			return;
		}
		
		CheckGoogleSignin ();       
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (menupage) { 		
				StartCoroutine ("HideMenuElements");
				// On the menu, Escape slides the menu out and hands over to
				// WebViewExit.instance.ShowExit.
				WebViewExit.instance.ShowExit ();
			}
			if (settingspage) {
				settingspage = false;
				StartCoroutine ("HideSettingspage");
				StartCoroutine ("ShowMenuElements");		
			}
			if (exitpage) {
				StartCoroutine ("ShowMenuElements");
			}
		}

		if (Input.GetMouseButtonDown (0)) {
			if (menupage) { 			
				// Each button is hit-tested against its on-screen pixel rect, the same space as
				// Input.mousePosition.
				if (settingsbutton.GetScreenRect ().Contains (Input.mousePosition)) {
					PlayButtonSound(); 
					iTween.PunchScale (settingsbutton.gameObject, iTween.Hash ("x", 0.01, "y", 0.01));	
					// Cleared at once rather than when HideMenuElements ends, so later frames
					// ignore menu taps while settings slides in.
					menupage = false;
					StartCoroutine ("HideMenuElements");
					StartCoroutine ("ShowSettingspage");
					print ("settings");
				}
				if (fb.GetScreenRect ().Contains (Input.mousePosition)) {
					print ("fb");
					PlayButtonSound(); 
					iTween.PunchScale (fb.gameObject, iTween.Hash ("x", 0.01, "y", 0.01));
					ShareToFacebook ("https://play.google.com/store/apps/details?id=com.mellelix.trainsimulator2018", "Trains", "Get it on Google Play", "I drive trains. Can you beat my levels?", "https://www.facebook.com/");
				}
				// The active check lets only the button CheckGoogleSignin left enabled respond.
				if (signin.GetScreenRect().Contains(Input.mousePosition) && signin.gameObject.active) {
					PlayButtonSound ();
					iTween.PunchScale (signin.gameObject, iTween.Hash ("x", 0.01, "y", 0.01));				
					if (!PlayGameServices.isSignedIn ()) {
						PlayGameServices.authenticate ();
					}
					
					print ("signin");
				}
				
				if (signout.GetScreenRect().Contains(Input.mousePosition) && signout.gameObject.active) {
					PlayButtonSound ();
					iTween.PunchScale (signout.gameObject, iTween.Hash ("x", 0.01, "y", 0.01));
					// Log out 
					PlayGameServices.signOut (); // single callback: userSignedOut
					// remove the player prefs manually
					PlayerPrefs.DeleteKey ("PGSSignedIn");
					// The buttons are not refreshed at once; waitAndCheckImage retries each second
					// until the service reports signed out.
					Invoke ("waitAndCheckImage", 1.0f);
					
				}
				if (leaderboard.GetScreenRect ().Contains (Input.mousePosition)) {
					PlayButtonSound (); 
					iTween.PunchScale (leaderboard.gameObject, iTween.Hash ("x", 0.01, "y", 0.01));					
					GSConfig.ShowLeaderBoard ();
				
				}
				
				if (achievements.GetScreenRect ().Contains (Input.mousePosition)) {
					PlayButtonSound (); 
					iTween.PunchScale (achievements.gameObject, iTween.Hash ("x", 0.01, "y", 0.01));					
					GSConfig.ShowAchievements ();
				}
				
				if (store.GetScreenRect ().Contains (Input.mousePosition)) {
					PlayButtonSound (); 
					iTween.PunchScale (store.gameObject, iTween.Hash ("x", 0.01, "y", 0.01));
					// Sets the static JStore.store to 1, and the Store scene loads 0.2 s later,
					// after the sound and punch have started.
					JStore.store = 1;
					Invoke ("StorePage", 0.2f);

				}
				
				if (moregames.GetScreenRect ().Contains (Input.mousePosition)) {
					PlayButtonSound (); 
					iTween.PunchScale (moregames.gameObject, iTween.Hash ("x", 0.01, "y", 0.01));
					Application.OpenURL ("market://search?q=pub:Sample Studio");
				}
				
				if (play.GetScreenRect ().Contains (Input.mousePosition)) {
					PlayButtonSound (); 
					iTween.PunchScale (play.gameObject, iTween.Hash ("x", 0.01, "y", 0.01));
					// TrainSelection loads 0.3 s later.
					Invoke ("NextPage", 0.3f);
					print ("play");
				}
				
				if (noads.GetScreenRect ().Contains (Input.mousePosition)) {
					PlayButtonSound ();
					// Starts a purchase of the first entry of InAppPurchaseManager.allSkus through
					// GoogleIAB; this button has no punch animation.
					GoogleIAB.purchaseProduct (InAppPurchaseManager.allSkus [0]);
				}
				
			}
			
			if (settingspage) { 			
				if (soundbutton.GetScreenRect ().Contains (Input.mousePosition)) {
					PlayButtonSound (); 
					// Flips the static flag, then CheckSound applies and saves it.
					sound = !sound;
					CheckSound ();
				}			
				
				if (settings_home.GetScreenRect ().Contains (Input.mousePosition)) {
					PlayButtonSound (); 
					iTween.PunchScale (settings_home.gameObject, iTween.Hash ("x", 0.01, "y", 0.01));
					// Does the same as Escape on this page: back to the menu.
					settingspage = false;
					StartCoroutine ("HideSettingspage");
					StartCoroutine ("ShowMenuElements");
				}  
				
				if (settings_moregames.GetScreenRect ().Contains (Input.mousePosition)) {
					PlayButtonSound (); 
					iTween.PunchScale (settings_moregames.gameObject, iTween.Hash ("x", 0.01, "y", 0.01));
					Application.OpenURL ("market://search?q=pub:Sample Studio");
				} 
				
			} 
			
			if (exitpage) {
				if (yes.GetScreenRect ().Contains (Input.mousePosition)) {
					PlayButtonSound (); 
					iTween.PunchScale (yes.gameObject, iTween.Hash ("x", 0.01, "y", 0.01));
					Application.Quit ();
				}			
				
				if (no.GetScreenRect ().Contains (Input.mousePosition)) {
					PlayButtonSound (); 
					iTween.PunchScale (no.gameObject, iTween.Hash ("x", 0.01, "y", 0.01));
					exitpage = false;
					StartCoroutine ("HideExitPage");
					StartCoroutine ("ShowMenuElements");
				} 
				
			}
		}
	}

	public void CheckGoogleSignin ()
	{
		// Exactly one of signin and signout is active after this.
		if (PlayGameServices.isSignedIn ()) {
			signin.gameObject.SetActive (false);
			signout.gameObject.SetActive (true);
		} else {
			signin.gameObject.SetActive (true);
			signout.gameObject.SetActive (false);
		}
	}

	void StorePage ()
	{
		Application.LoadLevel ("Store");
	}

	IEnumerator HideMenuElements ()
	{				
		// Hide tweens last 0.1 s and aim at plus or minus 1.5, outside the viewport, pushing each
		// widget off its nearest edge.
		iTween.MoveTo (topbar, iTween.Hash ("y", 1.50f, "time", 0.1, "easeType", iTween.EaseType.linear));
		iTween.MoveTo (skilltext.gameObject, iTween.Hash ("y", 1.50f, "time", 0.1, "easeType", iTween.EaseType.linear));
		iTween.MoveTo (totalcoins.gameObject, iTween.Hash ("y", 1.50f, "time", 0.1, "easeType", iTween.EaseType.linear));
		
		iTween.MoveTo (settingsbutton.gameObject, iTween.Hash ("x", 1.50f, "time", 0.1, "easeType", iTween.EaseType.linear));
		iTween.MoveTo (fb.gameObject, iTween.Hash ("x", -1.50f, "time", 0.1, "easeType", iTween.EaseType.linear));
		iTween.MoveTo (gplus, iTween.Hash ("x", -1.50f, "time", 0.1, "easeType", iTween.EaseType.linear));
		
		iTween.MoveTo (leaderboard.gameObject, iTween.Hash ("y", -1.50f, "time", 0.1, "easeType", iTween.EaseType.linear));		
		iTween.MoveTo (achievements.gameObject, iTween.Hash ("y", -1.50f, "time", 0.1, "easeType", iTween.EaseType.linear));
		iTween.MoveTo (store.gameObject, iTween.Hash ("y", -1.50f, "time", 0.1, "easeType", iTween.EaseType.linear));
		iTween.MoveTo (moregames.gameObject, iTween.Hash ("y", -1.50f, "time", 0.1, "easeType", iTween.EaseType.linear));
		
		iTween.MoveTo (play.gameObject, iTween.Hash ("y", -1.50f, "time", 0.1, "easeType", iTween.EaseType.linear));
		iTween.MoveTo (noads.gameObject, iTween.Hash ("x", -1.50f, "time", 0.1, "easeType", iTween.EaseType.linear));
		
		// menupage is cleared 0.5 s later, after the 0.1 s tweens have ended.
		yield return new WaitForSeconds (0.5f);
		menupage = false;
	}

	void CheckSound ()
	{
		if (sound) {
			// AudioListener.volume is global, so 0 mutes every source, the button sound included.
			AudioListener.volume = 1;
			// The toggle knob sits at x 0.53 for on and 0.57 for off.
			sounddummy.transform.position = new Vector3 (0.53f, 0.315f, 4);
			// bool.ToString stores "True" or "False".
			PlayerPrefs.SetString ("sound", sound.ToString ());
			print (sound);
		}
		
		if (!sound) {
			AudioListener.volume = 0;
			sounddummy.transform.position = new Vector3 (0.57f, 0.315f, 4);
			PlayerPrefs.SetString ("sound", sound.ToString ());
			print (sound);
		}	
	}

	IEnumerator HideExitPage ()
	{
		// Same parked position as Awake; the coroutine ends at once.
		Quitpopup.transform.position = new Vector3 (0f, 10f, 0f);
		yield break;
	}

	IEnumerator ShowSettingspage ()
	{				
		// Settings widgets slide in over 0.3 to 0.6 s, and settingspage is set only after the 0.6
		// s wait, when the slowest has arrived.
		iTween.MoveTo (sbg, iTween.Hash ("y", 0, "time", 0.3, "easeType", iTween.EaseType.linear));
		iTween.MoveTo (settings_home.gameObject, iTween.Hash ("y", 0.1, "time", 0.4, "easeType", iTween.EaseType.linear));
		iTween.MoveTo (settings_moregames.gameObject, iTween.Hash ("y", 0.08, "time", 0.6, "easeType", iTween.EaseType.linear));
		
		yield return new WaitForSeconds (0.6f);
		settingspage = true;
	}

	IEnumerator HideSettingspage ()
	{					
		// Near-instant tweens move the settings widgets out; the flag still clears only after 0.6
		// s.
		iTween.MoveTo (sbg, iTween.Hash ("y", 1, "time", 0.01, "easeType", iTween.EaseType.linear));
		iTween.MoveTo (settings_home.gameObject, iTween.Hash ("y", -1.50, "time", 0.01, "easeType", iTween.EaseType.linear));
		iTween.MoveTo (settings_moregames.gameObject, iTween.Hash ("y", -1.50, "time", 0.001, "easeType", iTween.EaseType.linear));
		
		yield return new WaitForSeconds (0.6f);
		settingspage = false;
	} 

	void NextPage ()
	{
		Application.LoadLevel ("TrainSelection");
	}

	void PlayButtonSound ()
	{
		// Needs an AudioSource on this object; calling Play again restarts the clip.
		GetComponent<AudioSource>().clip = buttonsound;
		GetComponent<AudioSource>().Play ();

	}

	private const string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";
	private const string FACEBOOK_URL = "http://www.facebook.com/dialog/feed";

	private void ShareToFacebook (string linkParameter, string nameParameter, string captionParameter, string descriptionParameter, string redirectParameter)
	{
		Application.OpenURL (FACEBOOK_URL + "?app_id=" + FACEBOOK_APP_ID + "&link=" + WWW.EscapeURL (linkParameter) + "&name=" + WWW.EscapeURL (nameParameter) + "&caption=" + WWW.EscapeURL (captionParameter) + "&description=" + WWW.EscapeURL (descriptionParameter) + "&redirect_uri=" + WWW.EscapeURL (redirectParameter));
	}
}
