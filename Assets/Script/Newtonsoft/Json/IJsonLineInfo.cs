/*
 * Reports whether line info exists, plus the current line number and position.
 */
namespace Newtonsoft.Json
{
    using System.Runtime.CompilerServices;

    public interface IJsonLineInfo
    {
        bool HasLineInfo();

        int LineNumber { get; }

        int LinePosition { get; }
    }
}
