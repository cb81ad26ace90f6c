/*
 * Plays a short iTween scale pulse on a button: it grows a little, then returns to the scale
 * recorded in Awake. The overload that takes a parent also messages that parent when the pulse
 * finishes.
 */
using UnityEngine;

public class ButtonScalingAnimation : MonoBehaviour {
    Vector3 scaleValue;
    Vector3 newScaleValue;
    GameObject ParentObject;

	// Use this for initialization
	void Awake () {
        scaleValue = transform.localScale;
        // Without a SpriteRenderer the pulse adds 0.02 to x and y, otherwise 0.03; z gets its own
        // value added to it.
        if (!GetComponent<SpriteRenderer>())
            newScaleValue = scaleValue + new Vector3(0.02f, 0.02f, transform.localScale.z);
        else
            newScaleValue = scaleValue + new Vector3(0.03f, 0.03f, transform.localScale.z);
	}

    public void OnButtonClick()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", newScaleValue, "time", 0.1f, "easetype", iTween.EaseType.easeInCirc));
        iTween.ScaleTo(gameObject, iTween.Hash("scale", scaleValue, "time", 0.1f, "delay", 0.05f, "easetype", iTween.EaseType.easeOutSine));
    }

    public void OnButtonClick(GameObject ParentObj)
    {
        ParentObject = ParentObj;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", newScaleValue, "time", 0.1f, "easetype", iTween.EaseType.easeInCirc));
        // Only this return tween calls OnAnimationCompleteCallBack, which relies on ParentObject
        // being set just above.
        iTween.ScaleTo(gameObject, iTween.Hash("scale", scaleValue, "time", 0.1f, "delay", 0.05f, "easetype", iTween.EaseType.easeOutSine, "oncomplete", "OnAnimationCompleteCallBack", "oncompletetarget", gameObject));
    }
    
    public void OnAnimationCompleteCallBack()
    {
        ParentObject.SendMessage("ButtonClickAnimationComplete");
    }

}
