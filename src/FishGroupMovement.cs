/*
 * Moves a school of fish back and forth between two waypoints with iTween, and scatters its
 * children when the player enters its trigger. IniPosi and EndPosi each turn every child toward
 * the far waypoint and move the group there, naming the other as the completion callback, so the
 * trip repeats. Start must fill _fishes, _iniPosiVector and _visibleFish first, because the later
 * methods index them in child order. CheckFishes calls BackInGame once every fish renderer is
 * disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class FishGroupMovement : MonoBehaviour {

    public Transform _iniPosi;      //Initial waypoint.      
    public Transform _endPosi;      //End waypoint.
    public Transform _presentPosi;
    Transform[] _children;
    public float _speed;            //Speed for movement
    public bool _sharkAttack;       //FishGroup Attacked
    public bool _zDepth;
    Vector2 _rdmPosi;               //Random Posi
    public SkinnedMeshRenderer[] _visibleFish;           //Fish visibility status
    public Vector3[] _iniPosiVector;
    public GameObject _playShark;   //Reference to main shark


    List<GameObject> _fishes = new List<GameObject>();

    void Start()
    {
        _visibleFish = new SkinnedMeshRenderer[transform.childCount];
        SmallFishCount();
        IniPosi();      //Initial Movement
    }

    void IniPosi()
    {
        foreach (Transform child in transform)
        {
            iTween.LookTo(child.gameObject, iTween.Hash("looktarget", _endPosi.position,"time", 1.5, "easetype", iTween.EaseType.linear));
        }

        if (!_zDepth)
        {
            // Completion calls EndPosi on this object, which sends the group back and keeps the
            // loop going.
            iTween.MoveTo(gameObject, iTween.Hash("name", "IniPosi","position", _endPosi.position, "speed", _speed, "delay", 0, "easetype", iTween.EaseType.linear, "OnComplete", "EndPosi", "OnCompleteTarget", gameObject));
        }
        else
        {
            iTween.MoveTo(gameObject, iTween.Hash("name", "IniPosi", "position", _endPosi.position, "speed", _speed, "delay", 0, "easetype", iTween.EaseType.linear, "OnComplete", "EndPosi", "OnCompleteTarget", gameObject));
        }

    }

    void EndPosi()      
    {
        foreach (Transform child in transform)
        {
            iTween.LookTo(child.gameObject, iTween.Hash("looktarget", _iniPosi.position, "time", 1.5, "easetype", iTween.EaseType.linear));
        }

        if (!_zDepth)
        {
            iTween.MoveTo(gameObject, iTween.Hash("name", "EndPosi", "position", _iniPosi.position, "speed", _speed, "delay", 0, "easetype", iTween.EaseType.linear, "OnComplete", "IniPosi", "OnCompleteTarget", gameObject));
        }
        else
        {
            iTween.MoveTo(gameObject, iTween.Hash("name", "EndPosi", "position", _iniPosi.position, "speed", _speed, "delay", 0, "easetype", iTween.EaseType.linear, "OnComplete", "IniPosi", "OnCompleteTarget", gameObject));
        }
    }

    //Random direction for fish
    void RandomDirection()
    {
        _sharkAttack = true;
        // Each child turns toward a random point up to 5 units away and moves by that offset on
        // its local z and y axes.
        foreach (Transform child in transform)
        {
            _rdmPosi = new Vector2(Random.Range(-5f, 5f), Random.Range(-5f, 5f));
            print("Random: "+_rdmPosi);
            Vector3 lookPos = new Vector3(child.position.x + _rdmPosi.x, child.position.y + _rdmPosi.y, child.position.z);
            iTween.LookTo(child.gameObject, iTween.Hash("looktarget", lookPos, "time", 0.5, "easetype", iTween.EaseType.linear));
            iTween.MoveAdd(child.gameObject, iTween.Hash("z", _rdmPosi.x, "y", _rdmPosi.y,"speed", _speed, "delay", 0, "easetype", iTween.EaseType.linear, "islocal", true));
        }

        // Only tweens built after this line use 4; the moves above already took the old speed.
        _speed = 4;
        _sharkAttack = false;
    }

    void SmallFishCount()
    {
        foreach (Transform child in transform)
        {
            _fishes.Add(child.gameObject);
        }

        _iniPosiVector = new Vector3[_fishes.Count];

        for (int i = 0; i < _fishes.Count; i++)
        {
            _iniPosiVector[i] = _fishes[i].transform.localPosition;
            _visibleFish[i] = _fishes[i].GetComponentInChildren<SkinnedMeshRenderer>();
        }
    }

    void CheckFishes()
    {
        int countFish = 0;
        // Counts fish with disabled renderers. With 5 fish, all 5 hidden triggers BackInGame; 4
        // hidden does nothing.
        for (int i = 0; i < _fishes.Count; i++)
        {
            if (_visibleFish[i].enabled == false)
            {
                countFish++;
            }
        }

        if (countFish == _fishes.Count)
        {
            BackInGame();
        }

    }

    void GatherBack()
    {
        int count = 0;

        foreach (Transform child in transform)
        {
            // Each child moves only a fraction Time.deltaTime*2 of the way to its start position
            // (about 0.033 at 60 fps); the route then resumes after 2 seconds.
            child.localPosition = Vector3.Lerp(child.localPosition, _iniPosiVector[count], Time.deltaTime * 2);
            count ++;
        }
        Invoke("IniPosi", 2);
    }

    void BackInGame()
    {
        // At 15 units or more from the player shark the fish reappear; closer, they stay hidden
        // but the route still restarts.
        float _SharkRange = (_playShark.transform.position - this.gameObject.transform.position).magnitude;

        if (_SharkRange >= 15)
        {
            for (int i = 0; i < _fishes.Count; i++)
            {
                _visibleFish[i].enabled = true;
            }
        }

        IniPosi();

    }

    void OnTriggerEnter(Collider sharkAttack)
    {
        // The flag blocks re-entry only during RandomDirection itself, which clears it before
        // returning.
        if (sharkAttack.gameObject.tag == "Player"&&!_sharkAttack)
        {
            // Stops the group's route tweens; this method does not restart the route.
            iTween.Stop(this.gameObject);
            RandomDirection();
        }
    }
}
