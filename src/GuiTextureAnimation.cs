/*
 * Steps a target GUITexture through a sequence of textures as a splash, and loops when
 * isLoopAnimation is set. On each new touch, Update moves the target to that point and replays the
 * target's splash.
 */
using UnityEngine;
using System.Collections;

public class GuiTextureAnimation : MonoBehaviour
{
    public float delay = 0.1f;
    public GameObject _target;

    public Texture[] bubbleBlast;
    public bool isLoopAnimation ;

    // Use this for initialization
    void Start()
    {
        if (isLoopAnimation)
        {
            SplashNow();
        }
    }

    public void SplashNow()
    {
        if (!isLoopAnimation)
        {
            Rect temp = guiTexture.pixelInset;

            // Centers the inset on the object's position; for example, width 64 and height 32 give
            // x -32 and y -16.
            temp.x = -(temp.width / 2);
            temp.y = -(temp.height / 2);

            guiTexture.pixelInset = temp;
        }
        // Stops any running sequence, so a new touch restarts from the first frame.
        StopAllCoroutines();
        StartCoroutine(ChangeTexture());
    }

    void Update()
    {
        Touch[] myTouches = Input.touches;
        for (int i = 0; i < myTouches.Length; i++)
        {
            if (myTouches[i].phase == TouchPhase.Began)
            {
                Vector3 myPos = Camera.main.ScreenToViewportPoint(myTouches[i].position);
                // Viewport coordinates run from 0 to 1, the space a GUITexture's position uses.
                _target.transform.position = new Vector3(myPos.x, myPos.y, 20.0f);
                _target.GetComponent<GuiTextureAnimation>().SplashNow();
            }
        }
    }

    IEnumerator ChangeTexture()
    {
        for (var i = 0; i < bubbleBlast.Length; i++)
        {
            _target.guiTexture.texture = bubbleBlast[i];
            yield return new WaitForSeconds(delay);
        }
        if (isLoopAnimation)
            StartCoroutine(ChangeTexture());
    }
}
