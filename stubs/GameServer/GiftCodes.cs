// Stands in for the gift-code server (report backend words/insert/checkCode): the codes of data/codes.json, each usable once (the used ones kept in used-codes.json in the server's folder).
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    static class GiftCodes
    {
        static string Used => Path.Combine(GameServer.CloudFolder, "used-codes.json");

        /// <summary>row: deviceId, email, code. A listed code not used before answers its coins (data.number) and is used up; any other gets a message.</summary>
        internal static (int, byte[]) Check(Request r)
        {
            string code = (string)JObject.Parse(r.Fields["row"])["code"];
            var codes = JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(Path.Combine(GameServer.DataFolder, "codes.json")));
            var used = File.Exists(Used) ? JsonConvert.DeserializeObject<HashSet<string>>(File.ReadAllText(Used)) : new HashSet<string>();
            object answer;
            if (!codes.TryGetValue(code, out int coins))
            {
                answer = new { code = 404, message = "Invalid code!" };
            }
            else if (!used.Add(code))
            {
                answer = new { code = 409, message = "This code has already been used!" };
            }
            else
            {
                File.WriteAllText(Used, JsonConvert.SerializeObject(used));
                answer = new { code = 200, message = "ok", data = new { type = "coins", bonusCode = code, number = coins } };
            }
            return (200, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer)));
        }
    }
}
