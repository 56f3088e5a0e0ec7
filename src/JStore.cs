using UnityEngine;

public class JStore : MonoBehaviour
{
	// Set to 1 when the store is opened from the menu.
	public static int store;
}
