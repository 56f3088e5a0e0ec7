using UnityEngine;

public class Guitexscale : MonoBehaviour
{
	public static float ydashval;
	public static float zval;

	// Screen.width / ydashval and Screen.width / zval are the button's width and height scaled from the design screen
	// to this one.
	public static void buttoncalculations (float width, float height, float designWidth, float designHeight)
	{
		ydashval = designWidth / width;
		zval = Screen.width / (height * Screen.height / designHeight);
	}
}
