/// <summary>
/// Response holding a status code and user level configuration data.
/// </summary>
public class UserLevelConfigResponse
{
    public int code;
    public UserLevelConfigData data;
}
