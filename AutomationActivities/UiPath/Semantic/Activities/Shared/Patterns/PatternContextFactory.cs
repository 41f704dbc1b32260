/*
 * Reads the uipath-namespace attributes of one pattern node into an InternalContext that holds an
 * id and a max level. An empty attribute set yields null, so a node without these attributes
 * carries no context. Only id and maxLevel are accepted, and any other name throws.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;

namespace UiPath.Semantic.Activities.Shared.Patterns
{
    internal static class PatternContextFactory
    {
        public static PatternData.InternalContext From(IEnumerable<XAttribute> xAttributes)
        {
            // The sequence is materialised once, so the Any check and the loop do not enumerate it
            // twice.
            var attrs = xAttributes as XAttribute[] ?? xAttributes.ToArray();
            if(!attrs.Any())
            {
                return null;
            }
            string contextId = null;
            int maxLevel = PatternConstants.MaxLevelDefaultValue;
            foreach(var attr in attrs)
            {
                switch(attr.Name.LocalName)
                {
                    case PatternConstants.ContextAttributeId:
                        contextId = attr.Value;
                        break;
                    case PatternConstants.ContextAttributeMaxLevel:
                        // A non-integer value is ignored and the level stays 0. For example, "abc"
                        // gives 0 and "-1" gives -1.
                        if(int.TryParse(attr.Value, out var res))
                        {
                            maxLevel = res;
                        }
                        break;
                    default:
                        throw new UnsupportedPatternException("Unknown pattern attribute " + attr.Name.LocalName);
                }
            }
            return new PatternData.InternalContext(contextId, maxLevel);
        }
    }
}
