using UnityEngine;

public class ScaleController : MonoBehaviour {

	private static float buildTexPageWidth = 1280.0f;
	private static float buildTexPageHeight = 800.0f;

	// Widens or narrows x by the screen's aspect ratio over the 1280x800 layout, e.g. 1024x768 gives
	// five sixths of it.
	public static Vector3 setGameObjectScale(Transform objectTransform)
	{
		Vector3 scale = objectTransform.localScale;
		scale.x *= ((float)Screen.width / Screen.height) / (buildTexPageWidth / buildTexPageHeight);
		return scale;
	}
}
