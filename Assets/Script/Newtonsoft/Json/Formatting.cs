/*
 * JSON text layout: None writes it without indenting, Indented indents it.
 */
namespace Newtonsoft.Json
{
    public enum Formatting
    {
        None,
        Indented
    }
}
