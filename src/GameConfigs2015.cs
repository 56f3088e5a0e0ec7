using UnityEngine;

public class GameConfigs2015 : MonoBehaviour
{
	// The Play Games screens that open when sign-in succeeds.
	public static bool ShowAchievementsOnSignIn;
	public static bool ShowLeaderBoardsOnSignIn;
}
