using UnityEngine;

// The level's target and the score reached.
public class Leveltarget : MonoBehaviour
{
	public static Leveltarget mee;
	public static int currentlevel;
	public int Levelscore;
	public float Finishedtime;
	public float Timeseconds;

	void Awake ()
	{
		mee = this;
	}
}
