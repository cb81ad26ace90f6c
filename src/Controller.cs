using UnityEngine;

/// <summary>
/// The player shark: counts eaten swimmers towards the level's human task and shows the tutorial steps.
/// </summary>
public class Controller : MonoBehaviour {

	private static Controller _instance;
	Vector3 tutorialTextPosition;

	public static Controller Instance
	{
		get
		{
			if (_instance == null)
				_instance = (Controller)FindObjectOfType(typeof (Controller));

			return _instance;
		}
	}

	void Start () {
		// Where the tutorial text stands on screen, so SetToAnimation can bring it back there.
		tutorialTextPosition = GameManager.Instance.tutorialText.transform.localPosition;
	}

	public void EnemyKill()
	{
		TaskHandler.Instance.mtFrist++;
	}

	public bool IsTutorialComplete()
	{
		if(PlayerPrefs.GetInt("tutorialIndex")==0)
			return false;
		return true;
	}

	public void SetToAnimation(int step)
	{
		GameManager.Instance.tutorialText.texture = GameManager.Instance.tuTexture[step];
		GameManager.Instance.tutorialText.transform.localPosition = tutorialTextPosition;
	}
}
