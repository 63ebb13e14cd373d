/*
 * XML element node that can attach attribute nodes and resolve a namespace's prefix.
 */
using System.Runtime.CompilerServices;

namespace Newtonsoft.Json.Converters
{
    internal interface IXmlElement : IXmlNode
    {
        void SetAttributeNode(IXmlNode attribute);

        string GetPrefixOfNamespace(string namespaceURI);
    }
}
