/*
 * Data holder for one leaderboard entry; the constructor sets deviceId to "0", which is too short
 * to pass RankGloInfoCard's self-match test.
 */
using System;
using System.Security.Cryptography;

using UnityEngine;

using SimpleJson;

using Random = UnityEngine.Random;


public class GloInfoCardModel
{
    public string fbName;
    public string tempName;
    public string score;
    public string deviceId;
    public string fbId;
    public string headUrl;
    public int time;
    public bool line;
    public GloInfoCardModel()
    {
        line = false;
        deviceId = "0";
    }
}
