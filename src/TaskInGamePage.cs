/*
 * Slides a task panel between two positions when an arrow button is tapped, and while the panel is
 * shown refreshes four text labels every frame from TaskHandler's counts. taskCount (0 hidden, 1
 * shown) and isRunning are shared by the tap handler, the two slide methods and the tween
 * callback. isRunning is set when a slide starts and cleared in OnAnimationComplete, so taps are
 * ignored mid-slide. Taps only count once the tutorial is complete or GameHandler's tCount is
 * exactly 3.
 */
using System;
using UnityEngine;

public class TaskInGamePage : MonoBehaviour
{
	private static TaskInGamePage _instance;
	public GameObject g_Btn_Arrow;
	[SerializeField]
	Texture2D[] g_Arrow;
	int taskCount = 0;
	bool isRunning = false;

    public static TaskInGamePage Instance
    {
        get
        {
            // The scene search runs only while the cache compares equal to null, for example
            // before the first lookup.
            if (_instance == null)
            {
                _instance = (TaskInGamePage)FindObjectOfType(typeof(TaskInGamePage));
            }

            return _instance;
        }
    }

    void Update () 
	{
		if(Input.GetMouseButtonDown(0))
		{
			InputHandler(Input.mousePosition);
		}
		if(taskCount == 1)
		{		
			// Each label reads as the first value, a slash, then the second, e.g. "2 / 5".
			GameManager.Instance.UIGUIText[0].text = TaskHandler.Instance.mtFrist+" / "+TaskHandler.Instance.mFrist;
			GameManager.Instance.UIGUIText[1].text = TaskHandler.Instance.mtSecond+" / "+TaskHandler.Instance.mSecond;
			GameManager.Instance.UIGUIText[2].text = TaskHandler.Instance.mtThird+" / "+TaskHandler.Instance.mThird;
			GameManager.Instance.UIGUIText[3].text = TaskHandler.Instance.mtFourth+" / "+TaskHandler.Instance.mFourth;
		}
	}

	void InputHandler(Vector2 position)
	{
		if(isRunning == true){
			return;
		}
		if(g_Btn_Arrow.guiTexture.GetScreenRect().Contains(position))
		{
			// tCount of 3 is the only tutorial step that lets the tap through.
			if(Controller.Instance.IsTutorialComplete() || GameHandler.Instance.tCount == 3){
				OnButtonClick(g_Btn_Arrow);
				if(taskCount == 0)
				{
					ShowTask();
				}else{
					HideTask();
				}
			}
		}
	}

	void ShowTask()
	{
		this.isRunning = true;
		taskCount = 1;
		// The callback fires after the 0.1 s delay plus the 0.5 s move, which is when the tap lock
		// is released.
		iTween.MoveTo( this.gameObject, iTween.Hash (
			"position", new Vector3(0.3f,0.77f,0.0f),
			"time", 0.5f,
			"delay", 0.1f,
			"easetype", iTween.EaseType.easeOutBack,
			"oncomplete", "OnAnimationComplete", "oncompletetarget", this.gameObject));
		if ( !Controller.Instance.IsTutorialComplete() ) {
			GameManager.Instance.tutorialText.transform.localPosition = new Vector3(100F,100F,25F);
		}
	}

	void HideTask()
	{
		this.isRunning = true;
		taskCount = 0;
		iTween.MoveTo( this.gameObject, iTween.Hash (
			"position", new Vector3(0.3f,0.99f,0.0f),
			"time", 0.5f,
			"delay", 0.1f,
			"easetype", iTween.EaseType.easeOutBack,
			"oncomplete", "OnAnimationComplete", "oncompletetarget", this.gameObject));
		if ( !Controller.Instance.IsTutorialComplete() ) {
			// Setting tCount to 4 means the tCount == 3 check above no longer passes, so the arrow
			// stays unresponsive until the tutorial completes.
			GameHandler.Instance.tCount = 4;
			Controller.Instance.SetToAnimation(GameHandler.Instance.tCount);
		}
	}

	void OnAnimationComplete()
	{
		// taskCount has already been flipped by the slide method, so the texture matches the new
		// state.
		g_Btn_Arrow.guiTexture.texture = g_Arrow[taskCount];
		this.isRunning = false;
	}
	void OnButtonClick(GameObject btnClick)
	{
		// The component is added on the first click and reused afterwards.
		if(!btnClick.GetComponent<ButtonScalingAnimation>())
		{
			btnClick.AddComponent<ButtonScalingAnimation>();
		}
		btnClick.GetComponent<ButtonScalingAnimation>().OnButtonClick();
	}
}
