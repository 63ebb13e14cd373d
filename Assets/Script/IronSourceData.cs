/// <summary>
/// The main server config (initConfig), also read from the local copy. Numbers and switches
/// come as text.
/// </summary>
public class IronSourceData
{
    public FileInitData FileInit;
    public ExtraWordData extraWordData;
    public DailyRewardData dailyRewardData;
    public FacebookScoreData facebookScoreData;
    /// <summary>How often the Facebook panel may pop up.</summary>
    public string FacebookPanelPopTimes;
    /// <summary>"true" when rating the game gives coins.</summary>
    public string IsRateGiveCoins;
    /// <summary>Rank rewards, '|'-separated "type:count" pairs.</summary>
    public string RankRewardCoins;
    /// <summary>The event quest queue, saved by EventQuestManager.</summary>
    public string ItemQueue;
}
