/// <summary>
/// The word-report config (getListWordInit): which levels, dates and hours report the words a
/// player tries. Empty lists report nothing.
/// </summary>
public class ReportWordData
{
    public bool ReportWordlist;
    /// <summary>Level ranges, e.g. "5,7|20,30".</summary>
    public string ReportWordlistAbslevel = string.Empty;
    /// <summary>Date range "yyyyMMdd-yyyyMMdd".</summary>
    public string ReprotWordlistDate = string.Empty;
    /// <summary>Hour ranges, e.g. "08:00-12:00,18:00-22:00".</summary>
    public string ReportWordlstsHour = string.Empty;
}
