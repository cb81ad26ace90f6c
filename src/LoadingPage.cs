/*
 * Holds one flag, intoGame, shared by every scene and starting false.
 */
using UnityEngine;

public class LoadingPage : MonoBehaviour {
	public static bool intoGame;
}
