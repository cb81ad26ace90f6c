/*
 * Shows a page whose OK button deactivates it; during the tutorial, enabling the page also starts
 * the button's animation and shows a prompt.
 */
using System;
using UnityEngine;

public class TaskPage : MonoBehaviour 
{
	[SerializeField]
	GameObject g_Btn_ok;
	[SerializeField]
	GameObject g_pressOk;

	void OnEnable()
	{
		if ( !IsTutorialComplete() ) {
			g_Btn_ok.GetComponent<Animation>().enabled = true;
			g_pressOk.SetActive(true);
		}
	}

	void Update ()
	{
        if( Input.GetMouseButtonDown(0))
        {
            InputHandler(Input.mousePosition);
        }
	}
	
	void InputHandler(Vector2 position){
		if(g_Btn_ok.guiTexture.GetScreenRect().Contains(position))
        {
			OnButtonClick(g_Btn_ok);
			pressOk ();
        }
		
	}
	
	bool IsTutorialComplete()
	{
		// A missing key reads as 0, so a fresh install counts as tutorial not complete.
		if(PlayerPrefs.GetInt("tutorialIndex")==0)
			return false;
		return true;
		
	}

	void pressOk()
	{
		// Deactivation stops Update; OnEnable runs again when the page is next shown.
		this.gameObject.SetActive (false);
	}
	
	void OnButtonClick(GameObject btnClick)
	{
		if(!btnClick.GetComponent<ButtonScalingAnimation>())
		{
			btnClick.AddComponent<ButtonScalingAnimation>();
		}
		btnClick.GetComponent<ButtonScalingAnimation>().OnButtonClick();
	}
}
