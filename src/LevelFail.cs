/*
 * Drives the level-failed screen. Start sizes the board, title and buttons for the screen, starts
 * a staggered entrance animation and asks for the fail-page ads after one second. Each frame the
 * object eases toward cameraRef01, and a click on Retry, Home or Mgames pops that button. Retry
 * and Home load SharkSelection or MenuPage after 0.3 s, and Mgames calls
 * GameConfigs2015.moreGames. This screen reads and writes no PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections;


public class LevelFail : MonoBehaviour {
	
	public GUITexture Title,Board;
	public GUITexture RetryButton;
	public GUITexture Mgames;
	public GUITexture Home;
	
	public Transform cameraRef01;
	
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
	
		GuiTextureSizer (Board, 769.0f, 539.0f);
		GuiTextureSizer (Title, 314.0f, 47.0f);
		GuiTextureSizer (RetryButton, 210.0f, 212.0f);
		GuiTextureSizer(Mgames, 105.0f, 106.0f);
		GuiTextureSizer(Home, 105.0f, 106.0f);

		
		EntryAnimation ();
		Invoke ("RequestToLoadAds", 1f);

	}
	
	void EntryAnimation()
	{
		// Board and title fade at 0.5 s, then Home, Retry and Mgames drop in at 0.9, 1.0 and 1.1 s
		// as the delay accumulates.
		delay = 0.5f;
		iTween.FadeTo(Board.gameObject,iTween.Hash("a",0.5f,"time",0.5f,"delay",delay,"easetype",iTween.EaseType.easeOutExpo));
		iTween.FadeTo(Title.gameObject,iTween.Hash("a",0.5f,"time",0.5f,"delay",delay,"easetype",iTween.EaseType.easeOutExpo));

		delay += 0.4f ; 

		iTween.MoveTo(Home.gameObject,iTween.Hash("position",new Vector3(0.26f,0.29f,1),"time",0.35f,"delay",delay,"easetype",iTween.EaseType.easeOutBounce));
		
		delay += 0.1f;

		iTween.MoveTo(RetryButton.gameObject,iTween.Hash("position",new Vector3(0.42f,0.41f,1),"time",0.35f,"delay",delay,"easetype",iTween.EaseType.easeOutBounce));
		
		delay += 0.1f;
		iTween.MoveTo(Mgames.gameObject,iTween.Hash("position",new Vector3(0.66f,0.29f,1),"time",0.35f,"delay",delay,"easetype",iTween.EaseType.easeOutBounce));
		
	}
	
	void RequestToLoadAds()
	{
		// Runs only when gameConfigs.mee is set, and passes the fail page rather than the
		// level-complete page that the other screens use.
		if (gameConfigs.mee) {
			
			gameConfigs.mee.runActions (gameConfigs.LEVELFAIL_page);
		}
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The lerp factor deltaTime*3 closes a fixed share of the remaining gap each frame, about
		// 10% at 30 fps, so the approach slows near cameraRef01.
		transform.position = Vector3.Lerp (transform.position, cameraRef01.position, Time.deltaTime * 3);
		InputActions ();
	}
	
	void OnButtonClick (GameObject btnEffect) 
	{
		iTween.ScaleTo(btnEffect, iTween.Hash("scale", new Vector3(0.02f,0.02f,transform.localScale.z), "time",0.1f,"easetype",iTween.EaseType.easeOutBounce));
		// This tween starts 0.05 s in, before the first one's 0.1 s has run, and targets zero
		// scale.
		iTween.ScaleTo(btnEffect, iTween.Hash("scale", new Vector3(0f,0f,transform.localScale.z), "time",0.1f,"delay",0.05f,"easetype",iTween.EaseType.easeInBack));
	}
	
	IEnumerator RequestToLoad (string levelName) 
	{
		yield return new WaitForSeconds (0.3f);
		
		Application.LoadLevel (levelName);
	}
	
	void InputActions()
	{

		if(Input.GetMouseButtonDown(0))
		{

			if(RetryButton.GetScreenRect().Contains(Input.mousePosition) )
			{
				OnButtonClick(RetryButton.gameObject);
	
				StartCoroutine (RequestToLoad ("SharkSelection"));

			}	
		
			if(Home.GetScreenRect().Contains(Input.mousePosition) )
			{
				OnButtonClick(Home.gameObject);
				StartCoroutine (RequestToLoad ("MenuPage"));
				
				
			}	
			if(Mgames.GetScreenRect().Contains(Input.mousePosition) )
			{
				OnButtonClick(Mgames.gameObject);
				GameConfigs2015.moreGames();
				
				
			}	
			

		
		}	
	}
	
	
	
	
	
	
	private void GuiTextureSizer(GUITexture guitextureName, float textureWidth , float textureHeight)
	{
		// Maps a 1280x800 layout size to the screen, e.g. RetryButton's 210x212 stays 210x212 at
		// 1280x800 and halves to 105x106 at 640x400.
		guitextureName.pixelInset = new Rect(0, 0, Screen.width*(textureWidth/buildTexPageWidth), Screen.height*(textureHeight/buildTexPageHeight)); 
	}
	
}
