// Stands in for SimpleJSON's JSONNode (SimpleJSON): Parse wraps a Newtonsoft.Json JToken.
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public class JSONNode
    {
        JSONNode(JToken token)
        {
            Token = token;
        }

        public JToken Token { get; }

        public static JSONNode Parse(string aJSON)
        {
            return new JSONNode(JToken.Parse(aJSON));
        }

        public override string ToString()
        {
            return Token.ToString(Newtonsoft.Json.Formatting.None);
        }
    }
}
