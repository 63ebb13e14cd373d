/// <summary>
/// Response shapes: an integer code wrapping a payload with two strings, initUrl and groupId.
/// </summary>
public class NetSuperData
{
    public NetConfigData data;
    public int code;
}

public class NetConfigData
{
    public string initUrl;
    public string groupId; 
}
