using System.Collections.Generic;

namespace BaseFramework
{
    /// <summary>
    /// Payload of an event: named integer values.
    /// </summary>
    public class EventInfo
    {
        public Dictionary<string, int> eventInteger = new Dictionary<string, int>();
    }
}
