using UnityEngine;

public class GameHandler : MonoBehaviour {

	private static GameHandler _instance;
	public int tCount;              // tutorial step reached
	public string loadLevelName;    // gameplay scene to open after the shark selection

	public static GameHandler Instance
	{
		get
		{
			if (_instance == null)
				_instance = (GameHandler)FindObjectOfType(typeof (GameHandler));

			return _instance;
		}
	}
}
