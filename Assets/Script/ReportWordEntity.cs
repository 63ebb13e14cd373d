/// <summary>
/// Response wrapper pairing a ReportWordData payload with an integer code.
/// </summary>
public class ReportWordEntity
{
    public ReportWordData data;
    public int code;
}
