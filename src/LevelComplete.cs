/*
 * Drives the screen shown between levels. Start reads the finished level from PlayerPrefs, picks a
 * random bonus, adds LevelScore and bonus to the stored TotalScore and shows all three in
 * screen-scaled text. On every fifth level, while RateMeShow is 0, a rating panel comes first, and
 * the normal entrance animation, which also schedules the ads call, waits for its Ok or Close
 * button. Otherwise the entrance runs at once. Clicks then lead to the next level, a replay, the
 * menu, sharing or more games.
 */
using UnityEngine;
using System.Collections;

public class LevelComplete : MonoBehaviour {
	private int CurrentLevel;
	private int NextLevel;
	
	public GUITexture NextButton;
	public GUITexture Title,Board;
	public GUITexture MGames;
	public GUITexture Share;
	public GUITexture LBoard;
	public GUITexture Achieve;
	public GUITexture Home;
	public GUITexture Replay;
	public GUITexture RateMeBoard,OkBtn,CloseBtn;
	public GUIText ScoreText,TotalScore,BonusScore;
	
	public Transform cameraRef01;
	int  Bonus;
	float delay;

	private float buildTexPageWidth = 1280.0f;
	private float buildTexPageHeight = 800.0f;

	// Use this for initialization
	void Awake () 
	{

	}
	
	// Use this for initialization
	void Start () 
	{
		Time.timeScale = 1;
		CurrentLevel = PlayerPrefs.GetInt("Level");
		NextLevel = CurrentLevel + 1;
	
		// Random.Range with ints excludes 6, so e.g. level 3 gives a bonus of 120 or 150.
		Bonus = CurrentLevel *10* Random.Range (4, 6);

		print ("Current Level :" + CurrentLevel + " Next Level :: " + NextLevel);

		PlayerPrefs.SetInt ("TotalScore",PlayerPrefs.GetInt("TotalScore")+PlayerPrefs.GetInt("LevelScore")+Bonus); 
		
		ScoreText.text = "" +(PlayerPrefs.GetInt("LevelScore"));
		TotalScore.text =""+ (PlayerPrefs.GetInt("TotalScore"));
		BonusScore.text =""+ Bonus;

		// Text size follows screen width, e.g. 1280 pixels gives 35.84, rounded to 36.
		BonusScore.fontSize = Mathf.RoundToInt(Screen.width * 0.028f);
		ScoreText.fontSize = Mathf.RoundToInt(Screen.width * 0.028f);
		TotalScore.fontSize = Mathf.RoundToInt(Screen.width * 0.028f);
		
		GuiTextureSizer (Board, 769.0f, 539.0f);
		GuiTextureSizer (Title, 453.0f, 276.0f);


		GuiTextureSizer(NextButton, 125.0f, 126.0f);
		GuiTextureSizer(LBoard, 84.0f, 83.0f);
		GuiTextureSizer(Achieve, 84.0f, 83.0f);
		
		GuiTextureSizer(MGames, 105.0f, 106.0f);
		GuiTextureSizer(Share, 105.0f, 106.0f);
		GuiTextureSizer(Home, 105.0f, 106.0f);
		GuiTextureSizer(Replay, 105.0f, 106.0f);
		

		GuiTextureSizer (RateMeBoard, 769.0f, 539.0f);
		
		GuiTextureSizer (OkBtn, 130.0f, 62.0f);
		GuiTextureSizer (CloseBtn, 51.0f, 50.0f);
		
		// Only the Ok button sets RateMeShow to 1, so after Close the panel returns on later
		// multiples of five, e.g. levels 5, 10 and 15.
		if (PlayerPrefs.GetInt ("RateMeShow") == 0) {
			if(CurrentLevel%5 == 0)
			{
				Debug.Log("Rate Me Popup");
				RateMeIn();
			}else{
				EntryAnimation();
			}
			
		}else{
			EntryAnimation ();
		}
		
	}
	
	
	void RateMeIn()
	{
		iTween.FadeTo(RateMeBoard.gameObject,iTween.Hash("a",0.5f,"time",0.5f,"delay",0.2f,"easetype",iTween.EaseType.easeOutExpo));
		
		iTween.MoveTo(OkBtn.gameObject,iTween.Hash("position",new Vector3(0.455f,0.25f,10),"time",0.35f,"delay",0.4f,"easetype",iTween.EaseType.easeOutBounce));
		// Close arrives at 3 s, well after Ok at 0.4 s.
		iTween.MoveTo(CloseBtn.gameObject,iTween.Hash("position",new Vector3(0.77f,0.8f,10),"time",0.35f,"delay",3f,"easetype",iTween.EaseType.easeOutBounce));
		
		
	}
	void RateMeOut()
	{
		// Fades the panel out and sends both buttons outside the 0 to 1 vertical screen range.
		iTween.FadeTo(RateMeBoard.gameObject,iTween.Hash("a",0f,"time",0.5f,"delay",0f,"easetype",iTween.EaseType.easeOutExpo));
		
		iTween.MoveTo(OkBtn.gameObject,iTween.Hash("position",new Vector3(0.455f,-0.5f,10),"time",0.35f,"delay",0f,"easetype",iTween.EaseType.easeOutBounce));
		iTween.MoveTo(CloseBtn.gameObject,iTween.Hash("position",new Vector3(0.77f,1.2f,10),"time",0.35f,"delay",0f,"easetype",iTween.EaseType.easeOutBounce));
		
		
	}
	
	
	void EntryAnimation ()
	{
		// Because the ads call is scheduled here and not in Start, it waits until any rating panel
		// is dismissed.
		Invoke ("RequestToLoadAds", 1.5f);
		delay = 0.5f;
		iTween.FadeTo(Board.gameObject,iTween.Hash("a",0.5f,"time",0.5f,"delay",delay,"easetype",iTween.EaseType.easeOutExpo));
		iTween.FadeTo(Title.gameObject,iTween.Hash("a",0.5f,"time",0.5f,"delay",delay,"easetype",iTween.EaseType.easeOutExpo));
				
		delay +=0.3f;
		
		// The score texts move only their x, at 0.8, 0.9 and 1.0 s. The buttons follow from 1.1 s,
		// with Share last at 1.5 s.
		iTween.MoveTo(ScoreText.gameObject,iTween.Hash("x",0.585f,"time",0.35f,"delay",delay,"easetype",iTween.EaseType.easeOutBounce));
		delay +=0.1f;
		iTween.MoveTo(BonusScore.gameObject,iTween.Hash("x",0.585f,"time",0.35f,"delay",delay,"easetype",iTween.EaseType.easeOutBounce));
		delay +=0.1f;
		iTween.MoveTo(TotalScore.gameObject,iTween.Hash("x",0.585f,"time",0.35f,"delay",delay,"easetype",iTween.EaseType.easeOutBounce));
		delay +=0.1f;

		iTween.MoveTo(Home.gameObject,iTween.Hash("position",new Vector3(0.24f,0.3f,10f),"time",0.35f,"delay",delay,"easetype",iTween.EaseType.easeOutBounce));
		delay +=0.1f;
		iTween.MoveTo(Replay.gameObject,iTween.Hash("position",new Vector3(0.34f,0.3f,10f),"time",0.35f,"delay",delay,"easetype",iTween.EaseType.easeOutBounce));
		delay +=0.1f;
		
		iTween.MoveTo(NextButton.gameObject,iTween.Hash("position",new Vector3(0.455f,0.3f,10f),"time",0.35f,"delay",delay,"easetype",iTween.EaseType.easeOutBounce));
		delay +=0.1f;

		iTween.MoveTo(MGames.gameObject,iTween.Hash("position",new Vector3(0.58f,0.3f,10),"time",0.35f,"delay",delay,"easetype",iTween.EaseType.easeOutBounce));
		delay +=0.1f;

		iTween.MoveTo(Share.gameObject,iTween.Hash("position",new Vector3(0.68f,0.3f,10),"time",0.35f,"delay",delay,"easetype",iTween.EaseType.easeOutBounce));
		
		
		
	}
	
	void RequestToLoadAds()
	{
		if (gameConfigs.mee) {
			
			gameConfigs.mee.runActions (gameConfigs.LEVELCOMPLETE_page);
		}
	}

	
	void OnButtonClick (GameObject btnEffect) 
	{
		iTween.ScaleTo(btnEffect, iTween.Hash("scale", new Vector3(0.02f,0.02f,transform.localScale.z), "time",0.1f,"easetype",iTween.EaseType.easeOutBounce));
		iTween.ScaleTo(btnEffect, iTween.Hash("scale", new Vector3(0f,0f,transform.localScale.z), "time",0.1f,"delay",0.05f,"easetype",iTween.EaseType.easeInBack));
	}
	
	IEnumerator RequestToLoad (string levelName) 
	{
			yield return new WaitForSeconds (0.3f);

		Application.LoadLevel (levelName);
	}
	


	// Update is called once per frame
	void Update () 
	{
			transform.position = Vector3.Lerp (transform.position, cameraRef01.position, Time.deltaTime * 3);

		InputActions ();
	}

	void InputActions()
	{
	
	if(Input.GetMouseButtonDown(0))
		{
			
			if(NextButton.GetScreenRect().Contains(Input.mousePosition))
			{
				OnButtonClick(NextButton.gameObject);
			
				// Stores the next level in the Level pref and the scene name as "Level" plus that
				// number, e.g. "Level7" after level 6. This is the form GameManager parses back,
				// and both are written before SharkSelection loads.
				LoadingPage.intoGame = true;
				PlayerPrefs.SetInt("Level",NextLevel);
				
				GameHandler.Instance.loadLevelName = "Level" + NextLevel;
				StartCoroutine (RequestToLoad ("SharkSelection"));

			}	

			
			// Replay loads SharkSelection and leaves the Level pref and
			// GameHandler.Instance.loadLevelName as they were.
			if(Replay.GetScreenRect().Contains(Input.mousePosition))
			{
				OnButtonClick(Replay.gameObject);
		
				NextLevel --;
				StartCoroutine (RequestToLoad ("SharkSelection"));

			}	

			
			if(Home.GetScreenRect().Contains(Input.mousePosition))
			{
				OnButtonClick(Home.gameObject);
				NextLevel--;
			
				StartCoroutine (RequestToLoad ("MenuPage"));
			}	
		
			if( Share.GetScreenRect().Contains(Input.mousePosition))
			{
				OnButtonClick(Share.gameObject);
				GameConfigs2015.shareNew();
			}	
			
			if( MGames.GetScreenRect().Contains(Input.mousePosition))
			{
				OnButtonClick(MGames.gameObject);
				GameConfigs2015.moreGames();
			}	
		
			
		
			if(OkBtn.GetScreenRect().Contains(Input.mousePosition))
			{
				OnButtonClick(OkBtn.gameObject);
				RateMeOut();

				Application.OpenURL("https://play.google.com/store/apps/details?id=com.samplestudio.sharksimulatorfree3d&hl=en");
							
				PlayerPrefs.SetInt ("RateMeShow", 1);
				
				// Both Ok and Close start the entrance animation that Start skipped while the
				// panel was showing.
				EntryAnimation();
				
			}	
			if(CloseBtn.GetScreenRect().Contains(Input.mousePosition))
			{
				print("Close Btn");
				OnButtonClick(CloseBtn.gameObject);
				RateMeOut();

				EntryAnimation();
				
			}	

		}	
	}
	
	

	
	
	private void GuiTextureSizer(GUITexture guitextureName, float textureWidth , float textureHeight)
	{
		// Scales a 1280x800 layout size, e.g. Board's 769x539 on a 1920x1080 screen becomes about
		// 1153.5x727.7.
		guitextureName.pixelInset = new Rect(0, 0, Screen.width*(textureWidth/buildTexPageWidth), Screen.height*(textureHeight/buildTexPageHeight)); 
	}
	
}
