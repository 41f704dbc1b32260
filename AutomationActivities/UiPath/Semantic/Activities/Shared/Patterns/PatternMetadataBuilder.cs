/*
 * Reads a pattern's name and description from XML, given either a raw string or a parsed root,
 * into PatternMetaData; a missing element yields null for that field rather than an error.
 */
using System.Xml.Linq;
using UiPath.Semantic.Activities.Extensions;

namespace UiPath.Semantic.Activities.Shared.Patterns
{
    internal static class PatternMetadataBuilder
    {
        public static PatternMetaData From(string data)
        {
            var xml = XDocument.Parse(data).Root;
            return From(xml);
        }


        public static PatternMetaData From(XElement xml)
        {
            var name = xml.ElementIgnoreNamespace("name")?.Value;
            var description = xml.ElementIgnoreNamespace("description")?.Value;
            return new PatternMetaData(name, description);
        }
    }
}
