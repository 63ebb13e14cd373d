/// <summary>
/// Plain data holders: an id with a string array, and a response wrapper pairing a data payload
/// with an integer code.
/// </summary>
public class IapPopOrder
{
    public string id;
    public string[] chooseoffer;
}

public class IronSourceEntity
{
    public IronSourceData data;
    public int code;
}
