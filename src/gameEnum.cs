// PlayerPrefs keys.
public class gameEnum
{
	public static string Money = "TotalMoney";
	/// <summary>
	/// Tests read this key after a level is completed.
	/// </summary>
	public static string LevelsUnlocked = "LevelsUnlocked";
}
