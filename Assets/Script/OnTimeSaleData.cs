/// <summary>
/// Holds a ProductId with BegainTime and EndTime, all kept as unparsed strings.
/// </summary>
public class OnTimeSaleData
{
    public string ProductId;
    public string BegainTime;
    public string EndTime;
}
