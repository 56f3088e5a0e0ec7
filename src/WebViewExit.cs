using UnityEngine;

public class WebViewExit : MonoBehaviour
{
	public static WebViewExit instance;

	void Awake ()
	{
		instance = this;
	}

	public void ShowExit ()
	{
		iTween.MoveTo (Newmenu.instance.Quitpopup, iTween.Hash ("y", 0, "time", 0.3, "easeType", iTween.EaseType.linear));
		// The popup takes Newmenu's clicks and Escape only once it is in, not in the frame that opened it.
		Invoke ("ExitShown", 0.3f);
	}

	void ExitShown ()
	{
		Newmenu.instance.exitpage = true;
	}
}
