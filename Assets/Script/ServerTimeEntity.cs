/*
 * Server time response; NetTime keeps time as a string, "0" when the JSON omits it.
 */
using Newtonsoft.Json;

public class ServerTimeData
{
    public NetTime data;
    public int code;
}

public class NetTime
{
    public NetTime()
    {
        this.time = "0";
    }

    [JsonProperty("time")]
    public string time { get; set; }
}
