/*
 * Drives the final win screen. Start reads the last level from PlayerPrefs, adds that level's
 * score and a random bonus to the stored total, sizes the board and buttons, schedules
 * RequestToLoadAds after one second and starts a staggered entrance animation. Each frame this
 * object eases toward cameraRef01 and clicks are tested against Home, Share and MGames. Home pops
 * the button and loads MenuPage after a short wait; the other two call GameConfigs2015.
 */
using UnityEngine;
using System.Collections;

public class GameWin : MonoBehaviour {
	private int CurrentLevel;
	private int NextLevel;
	
	[SerializeField]
	GUITexture Title,Board;
	[SerializeField]
	GUITexture MGames;
	[SerializeField]
	GUITexture Share;
	[SerializeField]
	GUITexture Home;
		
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

		// Random.Range with int arguments excludes the maximum, so the factor is 4 or 5 and the
		// bonus is level*40 or level*50, e.g. 600 or 750 at level 15.
		Bonus = CurrentLevel *10* Random.Range (4, 6);

		// Adds LevelScore and the bonus onto the persisted TotalScore each time this scene starts.
		PlayerPrefs.SetInt ("TotalScore",PlayerPrefs.GetInt("TotalScore")+PlayerPrefs.GetInt("LevelScore")+Bonus); 

		GuiTextureSizer (Board, 769.0f, 539.0f);
		GuiTextureSizer (Title, 708.0f, 520.0f);

		GuiTextureSizer(MGames, 105.0f, 106.0f);
		GuiTextureSizer(Share, 105.0f, 106.0f);
		GuiTextureSizer(Home, 105.0f, 106.0f);

		Invoke ("RequestToLoadAds", 1f);

		EntryAnimation ();
		
	}

	void EntryAnimation()
	{
		
		// Delays accumulate: board and title fade at 0.5 s, then Home, Share and MGames drop in at
		// 0.9, 1.0 and 1.1 s.
		delay = 0.5f;
		
		
		iTween.FadeTo(Board.gameObject,iTween.Hash("a",0.5f,"time",0.5f,"delay",delay,"easetype",iTween.EaseType.easeOutExpo));
		iTween.FadeTo(Title.gameObject,iTween.Hash("a",0.5f,"time",0.5f,"delay",delay,"easetype",iTween.EaseType.easeOutExpo));
				
		delay += 0.4f ; 

		iTween.MoveTo(Home.gameObject,iTween.Hash("position",new Vector3(0.3f,0.3f,2),"time",0.35f,"delay",delay,"easetype",iTween.EaseType.easeOutBounce));
		delay +=0.1f;
		iTween.MoveTo(Share.gameObject,iTween.Hash("position",new Vector3(0.45f,0.3f,2),"time",0.35f,"delay",delay,"easetype",iTween.EaseType.easeOutBounce));
		delay +=0.1f;

		iTween.MoveTo(MGames.gameObject,iTween.Hash("position",new Vector3(0.6f,0.3f,2),"time",0.35f,"delay",delay,"easetype",iTween.EaseType.easeOutBounce));
				
		
	}
	
	void OnButtonClick (GameObject btnEffect) 
	{
		// Two tweens run on the clicked button: a quick squash to 0.02, then from 0.05 s a shrink
		// to zero. The z value comes from this object's own scale, not the button's.
		iTween.ScaleTo(btnEffect, iTween.Hash("scale", new Vector3(0.02f,0.02f,transform.localScale.z), "time",0.1f,"easetype",iTween.EaseType.easeOutBounce));
		iTween.ScaleTo(btnEffect, iTween.Hash("scale", new Vector3(0f,0f,transform.localScale.z), "time",0.1f,"delay",0.05f,"easetype",iTween.EaseType.easeInBack));
	}
	
	IEnumerator RequestToLoad (string levelName) 
	{
		// The 0.3 s wait lets the button's click tweens, which finish by about 0.15 s, play before
		// the scene changes.
		yield return new WaitForSeconds (0.3f);
		Application.LoadLevel (levelName);
	}
	
	void RequestToLoadAds()
	{
		if (gameConfigs.mee) {
			gameConfigs.mee.runActions (gameConfigs.LEVELCOMPLETE_page);
		}
	}



	// Update is called once per frame
	void Update () 
	{
		// Each frame covers deltaTime*3 of the remaining distance, e.g. about 5% at 60 fps, so the
		// motion slows as it nears cameraRef01.
		transform.position = Vector3.Lerp (transform.position, cameraRef01.position, Time.deltaTime * 3);

		InputActions ();
	}

	void InputActions()
	{
	
	if(Input.GetMouseButtonDown(0))
		{
			
			if( Home.GetScreenRect().Contains(Input.mousePosition))
			{
				OnButtonClick(Home.gameObject);
				NextLevel--;
				StartCoroutine(RequestToLoad("MenuPage"));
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
			
		}	
	}
			
	
	
	private void GuiTextureSizer(GUITexture guitextureName, float textureWidth , float textureHeight)
	{
		guitextureName.pixelInset = new Rect(0, 0, Screen.width*(textureWidth/buildTexPageWidth), Screen.height*(textureHeight/buildTexPageHeight)); 
	}
	
}
