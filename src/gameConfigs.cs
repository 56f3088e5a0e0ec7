using UnityEngine;

public class gameConfigs : MonoBehaviour
{
	public static gameConfigs mee;
	// The key that records the no-ads purchase.
	public static string NoAdsDone = "NoAdsDone";

	void Awake ()
	{
		mee = this;
	}
}
