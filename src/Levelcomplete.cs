/*
 * Runs the level-complete screen when the PlayerPrefs flags say the level was finished and not
 * failed. Start unlocks progress, sizes the GUI textures, slides the panels in with iTween, works
 * out the money reward, banks it and shows the scores. Update passes left clicks to clickcontrol,
 * which hit-tests the buttons and loads the LevelSelection or Menu scene. It shares state through
 * the static fields LevelSelection.clickedLevel, Leveltarget.currentlevel, Leveltarget.mee and
 * Menu.islevelcomplete.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;

public class Levelcomplete : MonoBehaviour
{
	
	
	/// <summary>
	/// Every child of this transform must carry a GUITexture, which Start resizes.
	/// </summary>
	public Transform Levelgroup;
	
	GameObject Levelscore;
	GameObject Totalscore;
	GameObject Cash;
	public GUITexture runrun3d2Gui;
	
	//creating size
	private float buildTexPageWidth=1280;
	/// <summary>
	/// This is the reference size for GuiTextureSizer: a texture 640 wide on a 1920-pixel-wide
	/// screen gets 1920*(640/1280) = 960 pixels.
	/// </summary>
	private float buildTexPageHeight=800;
	
	void GuiTextureSizer(GUITexture guiTexture,float textureWidth,float textureHeight)
	{
		guiTexture.pixelInset=new Rect(0,0,Screen.width*(textureWidth/buildTexPageWidth),Screen.height*(textureHeight/buildTexPageHeight));
	}
	
	void Start ()
	{
		// The counter only rises when the played level is at or past it: with unlockLevels 3,
		// clicking level 3 stores 4, but replaying level 2 leaves it at 3.
		if(LevelSelection.clickedLevel >= PlayerPrefs.GetInt("unlockLevels") && PlayerPrefs.GetString("isLevelCompleted") == "true" && PlayerPrefs.GetString("isLevelFailed") == "false")
		{
			PlayerPrefs.SetInt("unlockLevels" , PlayerPrefs.GetInt ("unlockLevels") + 1);
		}

		if(PlayerPrefs.GetString("isLevelCompleted") == "true" && PlayerPrefs.GetString("isLevelFailed") == "false")
		{
			GetComponent<AudioSource>().Play();
			
			Levelscore=GameObject.Find("Levelscore");
			Totalscore=GameObject.Find("Totalscore");
			Cash=GameObject.Find("Cash");
			
			foreach (Transform sub in Levelgroup)
			{
				// Width and height are both Screen.width divided by the values that
				// buttoncalculations leaves in Guitexscale.ydashval and zval, measured against a
				// 1280x720 reference.
				Guitexscale.buttoncalculations(sub.GetComponent<GUITexture>().pixelInset.width,sub.GetComponent<GUITexture>().pixelInset.height,1280,720);
				sub.GetComponent<GUITexture>().pixelInset=new Rect (0,0,Screen.width/Guitexscale.ydashval,Screen.width/Guitexscale.zval);
				
			}
			
			iTween.FadeTo(GameObject.Find("Bg"), iTween.Hash("alpha", 0.5 , "time", 0.1f ,"delay",0.1,"easetype","easeInExpo"));
			iTween.MoveTo(GameObject.Find("Next"), iTween.Hash("y",0.08,"time",0.1,"delay",0.15,"easetype","easeOutExpo"));
			iTween.MoveTo(GameObject.Find("Moregames"), iTween.Hash("y",0.08,"time",0.1,"delay",0.15,"easetype","easeOutExpo"));
			iTween.MoveTo(GameObject.Find("Restart"), iTween.Hash("y",0.08,"time",0.1,"delay",0.15,"easetype","easeOutExpo"));
			iTween.MoveTo(GameObject.Find("Scorepopup"), iTween.Hash("y",0.03,"time",0.1,"delay",0.15,"easetype","easeOutExpo"));
			iTween.MoveTo(GameObject.Find("Gametext"), iTween.Hash("y",0.67,"time",0.1,"delay",0.15,"easetype","easeOutExpo"));
			iTween.MoveTo(GameObject.Find("Facebook"), iTween.Hash("y",0.29,"time",0.1,"delay",0.15,"easetype","easeOutExpo"));
			iTween.MoveTo(runrun3d2Gui.gameObject, iTween.Hash("y",0.38,"time",0.1,"delay",0.15,"easetype","easeOutExpo"));
			
			// The background is stretched to cover the whole screen behind the sliding panels.
			GameObject.Find("Bg").GetComponent<GUITexture>().pixelInset = new Rect(0,0,Screen.width,Screen.height);	
			iTween.MoveTo(Levelscore, iTween.Hash("x",0.4,"time",0.1,"delay",0.1,"easetype","easeOutExpo"));
			iTween.MoveTo(Totalscore, iTween.Hash("x",0.4,"time",0.1,"delay",0.1,"easetype","easeOutExpo"));
			iTween.MoveTo(Cash, iTween.Hash("x",0.4,"time",0.1,"delay",0.1,"easetype","easeOutExpo"));
			
			Levelscore.GetComponent<GUIText>().fontSize = Screen.width/50;
			Totalscore.GetComponent<GUIText>().fontSize = Screen.width/50;
			Cash.GetComponent<GUIText>().fontSize = Screen.width/50;
			
			Levelscore.GetComponent<GUIText>().text = "" + Leveltarget.mee.Levelscore;
			
			// This second unlock counter, under gameEnum.LevelsUnlocked, advances only when the
			// current level equals its stored value.
			if(Leveltarget.currentlevel == PlayerPrefs.GetInt (gameEnum.LevelsUnlocked))
			{
				PlayerPrefs.SetInt(gameEnum.LevelsUnlocked,PlayerPrefs.GetInt(gameEnum.LevelsUnlocked)+1);
			}
			float totalmoney =0;
			// Finishing after more than half of Timeseconds pays 2.5 times the score, otherwise 2
			// times. With score 100 and Timeseconds 60, Finishedtime 40 gives 250 and Finishedtime
			// 20 gives 200.
			if(Leveltarget.mee.Finishedtime > Leveltarget.mee.Timeseconds/2)
			{	totalmoney = Leveltarget.mee.Levelscore * 2.5f;}
			else
			{	totalmoney = Leveltarget.mee.Levelscore * 2;}
			Totalscore.GetComponent<GUIText>().text = "" + totalmoney;
			
			// The cast truncates, so a reward of 252.5 banks 252.
			PlayerPrefs.SetInt(gameEnum.Money,PlayerPrefs.GetInt(gameEnum.Money) + (int)totalmoney);
			
			Cash.GetComponent<GUIText>().text = "" + PlayerPrefs.GetInt(gameEnum.Money);
			
			Invoke("Showad", 0.64f);
		}
		// The time scale is forced to 1 so that the tweens and the scheduled Invoke keep running
		// even if gameplay left the game paused.
		Time.timeScale = 1;
		if(Time.timeScale <= 1)
		{
			Time.timeScale = 1;
			print("time " + Time.timeScale);
		}
	}
	
	void Showad()
	{
		print (" add in Level complete");
	}
	void Update ()
	{
		if(Input.GetMouseButtonDown(0))
		{
			clickcontrol(Input.mousePosition);
		}
	}
	/// <summary>
	/// pos is in screen pixels from Input.mousePosition, the same space GetScreenRect uses.
	/// </summary>
	void clickcontrol(Vector2 pos)
	{
		if(runrun3d2Gui.GetScreenRect().Contains(pos))
		{
		}
		
		if(GameObject.Find ("Next").GetComponent<GUITexture>().GetScreenRect().Contains(pos))
		{
			// Level 10 clears Menu.islevelcomplete; every other level sets it before
			// LevelSelection loads.
			if(Leveltarget.currentlevel != 10)
			{
				Menu.islevelcomplete = true;
			}
			else
			{
				Menu.islevelcomplete = false;
			}
			Application.LoadLevel("LevelSelection");
		}
		
		if(GameObject.Find ("Restart").GetComponent<GUITexture>().GetScreenRect().Contains(pos))
		{
			Application.LoadLevel("Menu");
		}
		
		if (GameObject.Find ("Facebook").GetComponent<GUITexture>().HitTest(pos))
		{
		}
	}
}
