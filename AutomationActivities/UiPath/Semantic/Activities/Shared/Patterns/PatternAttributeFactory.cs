/*
 * Turns one XML attribute of a match pattern node into a PatternAttribute by splitting its local
 * name, of the form name.condition, into an attribute name and a comparison condition, and mapping
 * its namespace to a comparer type. The name part is checked against the blocked set before
 * anything else is parsed.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;

namespace UiPath.Semantic.Activities.Shared.Patterns
{
    internal static class PatternAttributeFactory
    {
        private static readonly ISet<string> s_blackListedAttributeNames = new HashSet<string>() { PatternConstants.DomAttributeInnerText };

        public static PatternAttribute FromXml(XAttribute xAttr, XElement _)
        {
            var key = xAttr.Name.LocalName;
            var value = xAttr.Value;
            var namespaceName = xAttr.Name.NamespaceName;

            // Only the part before the first dot is checked, so innerText is rejected whatever
            // condition follows it.
            if(s_blackListedAttributeNames.Contains(key.Split('.')[0]))
            {
                throw new UnsupportedPatternException($"{key} attribute can not be used for matching. You can use this attribute for value extraction.");
            }

            var comparerNamespaceType = IAttributeComparer.Type.Generic;
            // An empty namespace keeps the Generic comparer type; any other namespace must map to
            // a comparer type or the attribute is rejected.
            if(!namespaceName.IsNullOrEmpty() && !namespaceName.TryParseEnumWithAttributes(out comparerNamespaceType))
            {
                throw new UnsupportedPatternException("Unknown attribute namespae type " + namespaceName);
            }

            // The split is limited to two parts, so "a.b.c" gives name "a" and condition "b.c",
            // and that condition then has to parse as an enum value.
            var comparerInfo = key.Split(new[] { '.' }, 2);
            if(comparerInfo.Length < 2)
            {
                // This throws a plain Exception rather than UnsupportedPatternException, so a
                // handler that catches only the latter will not see it.
                throw new Exception("Invalid pattern attribute with missing compare method");
            }

            if(!Enum.TryParse<IAttributeComparer.Condition>(comparerInfo[1], true, out var comparerType))
            {
                throw new UnsupportedPatternException("Unknown attribute comparer type " + comparerInfo[1]);
            }

            return new PatternAttribute(comparerInfo[0], value, comparerType, comparerNamespaceType);
        }
    }
}
