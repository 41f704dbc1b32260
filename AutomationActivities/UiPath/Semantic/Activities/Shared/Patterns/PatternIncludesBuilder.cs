/*
 * Reads an includes element into a PatternIncludes. Each child must be a resource tag whose text
 * names a ServerConfigurationPatternsKey, parsed case-insensitively. Keys are added to Includes in
 * document order, and any other child tag or unknown key throws.
 */
using System;
using System.Xml.Linq;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;

namespace UiPath.Semantic.Activities.Shared.Patterns
{
    internal static class PatternIncludesBuilder
    {
        public static PatternIncludes FromXml(XElement xml)
        {
            var ret = new PatternIncludes();
            foreach(var child in xml.Elements())
            {
                // Only the local name is compared, so a resource tag in any namespace is accepted.
                if(child.Name.LocalName == PatternConstants.ResourceTag)
                {
                    if(!Enum.TryParse<ServerConfigurationPatternsKey>(child.Value, true, out var key))
                    {
                        throw new UnsupportedPatternException($"Unknown server configuration key {child.Value} for resource include");
                    }
                    ret.Includes.Add(key);
                    continue;
                }
                throw new UnsupportedPatternException($"Unknown pattern tag for include tag: {child.Name.LocalName}");
            }
            return ret;
        }
    }
}
