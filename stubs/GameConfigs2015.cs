// Stand-in for the more-games and sharing service, which is not rebuilt: it only writes what was asked.
using UnityEngine;

public static class GameConfigs2015
{
    public static void moreGames() => Debug.Log("more games");
    public static void shareNew() => Debug.Log("share");
}
