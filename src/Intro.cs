/*
 * Plays a three-shot intro camera sequence. Each shot snaps the camera to a start point and tweens
 * it toward a target with iTween over animTime. Start schedules the shots at 0, 4 and 8 seconds
 * with Invoke. The third shot turns on tracking of "Body_Main02" in Update, and three seconds
 * later ChangeCam enables camfollow and disables this component.
 */
using UnityEngine;

public class Intro : MonoBehaviour 
{
	/// <summary>
	/// Each shot reads its own index, so animPosses and animFromPosses need at least three entries
	/// (0 to 2).
	/// </summary>
	public Transform[] animPosses;
	public Transform[] animFromPosses;
	public float animTime;

	private bool canLookAt;
	// Use this for initialization
	void Start () 
	{
		canLookAt = false;
		// The dashboard is sized to the full screen before it is deactivated, because
		// GameObject.Find only returns active objects and could not reach it afterwards.
		GameObject.Find("Dashboard").GetComponent<GUITexture>().pixelInset = new Rect(0,0,Screen.width,Screen.height);
		GameObject.Find("Dashboard").SetActive (false);

		ChangeMyCam1 ();
		Invoke ("ChangeMyCam2", 4);
		Invoke ("ChangeMyCam3", 8);
	}

	void BgFi()
	{
	}
	void BgFo()
	{
	}
	void ChangeMyCam1()
	{
		print ("1");
		BgFi ();
		transform.position = animFromPosses [0].position;
		// Only x is tweened in shots 1 and 2, so y and z keep the start point's values.
		iTween.MoveTo (gameObject, iTween.Hash ("x", animPosses [0].position.x, "time", animTime, "delay", 0, "easetype", "linear"));
	}
	void ChangeMyCam2()
	{
		print ("2");
		BgFi ();
		transform.position = animFromPosses [1].position;
		iTween.MoveTo (gameObject, iTween.Hash ("x", animPosses [1].position.x, "time", animTime, "delay", 0, "easetype", "linear"));
		transform.eulerAngles = new Vector3(transform.eulerAngles.x,0,transform.eulerAngles.z);
		Invoke ("BgFo", 3);
	}
	void ChangeMyCam3()
	{
		canLookAt = true;
		print ("3");
		BgFi ();
		transform.eulerAngles = new Vector3(90,transform.eulerAngles.y,transform.eulerAngles.z);
		transform.position = animFromPosses [2].position;
		transform.eulerAngles = new Vector3(30,90,0);
		// This shot tweens all three axes, and while it runs Update keeps turning the camera
		// toward the tracked body.
		iTween.MoveTo (gameObject, iTween.Hash ("x", animPosses [2].position.x, "y", animPosses [2].position.y, "z", animPosses [2].position.z, "time", animTime, "delay", 0, "easetype", "linear"));
		Invoke ("BgFo", 3);
		Invoke ("ChangeCam", 3);
	}

	void ChangeCam()
	{
		BgFi ();
		GetComponent<camfollow> ().enabled = true;
		// Disabling this component stops Update, so LookAt stops and camfollow alone drives the
		// camera.
		enabled = false;
		canLookAt = false;
	}
	// Update is called once per frame
	void Update () 
	{
		if (canLookAt) 
		{
			transform.LookAt (GameObject.Find ("Body_Main02").transform);
		}
	}
}
