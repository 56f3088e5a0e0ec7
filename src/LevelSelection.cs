/*
 * Holds one static level number, shared across scenes; tests set it.
 */
using UnityEngine;

public class LevelSelection : MonoBehaviour
{
	public static int clickedLevel;
}
