/// <summary>
/// The server addresses UrlDataManager gives.
/// </summary>
public enum UrlType
{
    InsertComments,
}
