/// <summary>
/// Four string fields for a level sale; the constructor fills defaults, so a new instance names
/// world "1", subworld "1" and duration "24".
/// </summary>
public class OnLevelSaleData
{
    public string ActionName;
    public string WorldId;
    public string SubWorldId;
    public string Duration;
    public OnLevelSaleData()
    {
        this.ActionName = "Level_On_Sale";
        this.WorldId = "1";
        this.SubWorldId = "1";
        this.Duration = "24";
    }
}
