/*
 * Runs a level scene. Start scales the UI, copies LevelTarget into the static TargetRef, resets
 * the static counters that enemies update and stores the level number parsed from the scene name.
 * SetToLevelCompleteState plays a sound, and half a second later FinishLevel freezes time, hides
 * the controls, raises the unlocked-level record and loads LevelComplete, or GameWin after level
 * 30. A click on NextButton after completion loads the same scenes directly.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	private static GameManager _instance;
	public int LevelTarget;
	public int CurrentLevel;
    public static int TargetsFinished;
	public static bool LevelCompleted;
	public GUITexture CongratsBoard;
	public GUITexture NextButton,Share;
	public GameObject WishBoard;
	public GameObject Controlls;

	public AudioClip CongratsSound;
	public AudioSource audiosource;

	public static int TargetRef;

	public GUIText[] UIGUIText ;

	public Texture2D[]  tuTexture;

	public GUITexture mtsFade, tutorialText;

	
	/// <summary>
	/// Finds the scene's GameManager on first use and caches it; it yields null if the scene has
	/// none.
	/// </summary>
	public static GameManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = (GameManager)FindObjectOfType(typeof (GameManager));
			
			return _instance;
		}
	}

    private float buildTexPageWidth = 1280.0f;
    private float buildTexPageHeight = 800.0f;



    // Use this for initialization
    void Start () {

        foreach (GUIText uiText in UIGUIText)      
        {
            // Integer division scales font size with screen width, e.g. 1280 pixels gives 26.
            uiText.fontSize = Screen.width / 48;
            
        }

		
		TargetRef = LevelTarget;
		// Time.timeScale persists across scene loads, and FinishLevel leaves it at 0, so it is
		// restored here.
		Time.timeScale = 1;
		WishBoard.gameObject.SetActive (false); 
		TargetsFinished = 0;
		LevelCompleted = false;
		AssignCurrentLevel ();
		PlayerPrefs.SetInt ("Level",CurrentLevel);

		Controlls = GameObject.Find ("Controlls");

		GuiTextureSizer(CongratsBoard, 852.0f, 606.0f);
		GuiTextureSizer(NextButton, 84.0f, 83.0f);
		GuiTextureSizer(Share, 84.0f, 83.0f);


	

		CongratsBoard.transform.position = new Vector3 (0.2f, 0.15f, 0);
		NextButton.transform.position = new Vector3 (0.65f, 0.2f, 1);
		Share.transform.position = new Vector3 (0.4f, 0.2f, 1);


	
	}
	
	// Update is called once per frame
	void Update () {
		InputActions ();
		
	}

	public void SetToLevelCompleteState()
	{
		AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Congrats"), GameObject.FindWithTag("MainCamera").transform.position);
		Invoke ("FinishLevel", 0.5f);
		LevelCompleted = true;
	}

	void InputActions()
	{
	
	if(Input.GetMouseButtonDown(0))
		{
			
			if(NextButton.GetScreenRect().Contains(Input.mousePosition) && LevelCompleted == true )
			{
				if(CurrentLevel != 30)
				{
					Time.timeScale = 1;
				Application.LoadLevel("LevelComplete");
				}else{
				 Time.timeScale = 1;
					Application.LoadLevel("GameWin");
				}
				
			}	
		}	
	}
	
	void AssignCurrentLevel()
	{
		// Takes the scene name after its first five characters as the level number, e.g. "Level12"
		// gives 12; a remainder that is not an integer makes int.Parse throw.
		CurrentLevel = int.Parse(Application.loadedLevelName.Substring(5));
	}

	void FinishLevel ()
	{
		Time.timeScale = 0;
		Controlls.gameObject.SetActive (false);

		if (CurrentLevel + 1 > PlayerPrefs.GetInt ("LevelsUnlocked")) {
			PlayerPrefs.SetInt("LevelsUnlocked",CurrentLevel+1);
		}
		if(CurrentLevel != 30)
		{
		
		Application.LoadLevel ("LevelComplete");
		}
		else
		{
			Application.LoadLevel ("GameWin");
		}
	}
	

	
	
	private void GuiTextureSizer(GUITexture guitextureName, float textureWidth , float textureHeight)
	{
			// Scales a size laid out for 1280x800 to the current screen, e.g. 852 wide on a
			// 1920-pixel screen becomes 1278.
			guitextureName.pixelInset = new Rect(0, 0, Screen.width*(textureWidth/buildTexPageWidth), Screen.height*(textureHeight/buildTexPageHeight)); 

	 
	}
	
	
	

}
