/*
 * Static calls that open the Play Games leaderboard and achievements screens.
 */
using UnityEngine;
using Prime31;

public class GSConfig : MonoBehaviour
{
	public static void ShowLeaderBoard ()
	{
		PlayGameServices.showLeaderboards ();
	}

	public static void ShowAchievements ()
	{
		PlayGameServices.showAchievements ();
	}
}
