/*
 * Ways a date can be written: local, UTC, unspecified or round-trip kind.
 */
namespace Newtonsoft.Json.Converters
{
    using System.Runtime.CompilerServices;

    public enum JsonDateTimeSerializationMode
    {
        Local,
        Utc,
        Unspecified,
        RoundtripKind
    }
}
