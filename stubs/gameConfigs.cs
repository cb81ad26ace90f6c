// Stand-in for the ad service, which is not rebuilt: it only writes which page asked for an ad.
using UnityEngine;

public class gameConfigs : MonoBehaviour
{
    public static gameConfigs mee;
    public const string INGAME_page = "ingame", LEVELFAIL_page = "levelfail", LEVELCOMPLETE_page = "levelcomplete";

    void Awake() { mee = this; }

    public void runActions(string page) => Debug.Log("ads: " + page);
}
