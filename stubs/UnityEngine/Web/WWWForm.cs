// Stands in for UnityEngine.WWWForm: the posted fields, read by GameServer.
using System.Collections.Generic;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();

        public void AddField(string fieldName, string value)
        {
            fields[fieldName] = value;
        }

        public void AddField(string fieldName, int i)
        {
            fields[fieldName] = i.ToString();
        }
    }
}
