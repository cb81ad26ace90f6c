/*
 * Swims one object back and forth between two waypoints with iTween, starting when Start runs.
 * IniPosi and EndPosi each turn the object toward the opposite waypoint over 1.5 seconds and move
 * it there at _speed. Each names the other as its completion callback, so the trip repeats without
 * end.
 */
using UnityEngine;

public class SharkAnimMenu : MonoBehaviour {

    public Transform _iniPosi;      //Initial waypoint.      
    public Transform _endPosi;      //End waypoint.
    public float _speed;            //Speed for movement

    public bool _zDepth;

    void Start()
    {
        IniPosi();      //Initial Movement
    }

    void IniPosi()
    {
        if (!_zDepth)
        {
            iTween.LookTo(gameObject, iTween.Hash("looktarget", _endPosi.position, "time", 1.5, "easetype", iTween.EaseType.linear));
            // Movement is set by speed, not time, so a 10-unit leg at speed 2 takes 5 seconds.
            iTween.MoveTo(gameObject, iTween.Hash("name", "IniPosi", "position", _endPosi.position, "speed", _speed, "delay", 0, "easetype", iTween.EaseType.linear, "OnComplete", "EndPosi", "OnCompleteTarget", gameObject));
        }
        else
        {
            iTween.LookTo(gameObject, iTween.Hash("looktarget", _endPosi.position, "time", 1.5, "easetype", iTween.EaseType.linear));
            // With _zDepth set, the move also passes an explicit z equal to the target's own z.
            iTween.MoveTo(gameObject, iTween.Hash("name", "IniPosi", "position", _endPosi.position,"z", _endPosi.position.z, "speed", _speed, "delay", 0, "easetype", iTween.EaseType.linear, "OnComplete", "EndPosi", "OnCompleteTarget", gameObject));
        }

    }

    void EndPosi()
    {
        if (!_zDepth)
        {
            iTween.LookTo(gameObject, iTween.Hash("looktarget", _iniPosi.position, "time", 1.5, "easetype", iTween.EaseType.linear));
            // Completion calls IniPosi, which closes the loop.
            iTween.MoveTo(gameObject, iTween.Hash("name", "EndPosi", "position", _iniPosi.position, "speed", _speed, "delay", 0, "easetype", iTween.EaseType.linear, "OnComplete", "IniPosi", "OnCompleteTarget", gameObject));
        }
        else
        {
            iTween.LookTo(gameObject, iTween.Hash("looktarget", _iniPosi.position, "time", 1.5, "easetype", iTween.EaseType.linear));
            iTween.MoveTo(gameObject, iTween.Hash("name", "EndPosi", "position", _iniPosi.position,  "speed", _speed, "delay", 0, "easetype", iTween.EaseType.linear, "OnComplete", "IniPosi", "OnCompleteTarget", gameObject));
        }
    }

}
