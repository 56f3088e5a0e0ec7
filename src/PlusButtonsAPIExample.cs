using UnityEngine;

public class PlusButtonsAPIExample : MonoBehaviour
{
	public static PlusButtonsAPIExample mee;
	// The menu's group of Google+ buttons.
	public GameObject gplus;

	void Awake ()
	{
		mee = this;
	}

	public void ShoweButtons ()
	{
		gplus.SetActive (true);
	}
}
