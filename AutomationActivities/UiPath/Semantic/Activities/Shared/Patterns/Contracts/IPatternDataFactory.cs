/*
 * Contract building PatternData from an XML element or a string.
 */
using System.Xml.Linq;

namespace UiPath.Semantic.Activities.Shared.Patterns.Contracts
{
    internal interface IPatternDataFactory
    {
        PatternData From(XElement xml);

        PatternData From(string data);
    }
}
