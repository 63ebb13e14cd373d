// Stands in for the SimpleJson library (SimpleJson.SimpleJson): hands on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace SimpleJson
{
    public static class SimpleJson
    {
        public static string SerializeObject(object json)
        {
            return JsonConvert.SerializeObject(json);
        }

        public static T DeserializeObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
