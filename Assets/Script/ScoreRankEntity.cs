/*
 * Ranking response shape: an integer code plus a payload whose JSON names (currentLists,
 * lastWeekLists, time, myRanking, lastWeekRanking, refersTime) are mapped onto differently named
 * fields by JsonProperty attributes.
 */
using Newtonsoft.Json;
using System.Collections.Generic;



public class ScoreRankData
{
    public ScoreRankDataList data;
    public int code;
}

public class ScoreRankDataList
{
    [JsonProperty("currentLists")]
    public List<GloInfoCardModel> gloInfoList;
    [JsonProperty("lastWeekLists")]
    public List<GloInfoCardModel> lastWeekgloInfoList;
    [JsonProperty("time")]
    public int time;
    [JsonProperty("myRanking")]
    public int myRanking;
    [JsonProperty("lastWeekRanking")]
    public int lastWeekRanking;
    [JsonProperty("refersTime")]
    public int refersTime;
}
