/*
 * Builds a PatternComplexValue from an element whose transformation attribute names a
 * ComplexValueTransformation, parsed case-insensitively, and whose children are turned into simple
 * values by PatternValueFactory. A null element yields null; a missing or unknown transformation,
 * or an element with no child values, throws.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Shared.Patterns.Actions;
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;

namespace UiPath.Semantic.Activities.Shared.Patterns
{
    internal static class PatternComplexValueFactory
    {
        public static PatternComplexValue FromXml(XElement element)
        {
            if(element == null)
            {
                return null;
            }

            var transform = element.Attribute(PatternConstants.AttributeTransformation)?.Value;
            if(transform == null || !Enum.TryParse(transform, true, out ComplexValueTransformation transformation))
            {
                throw new UnsupportedPatternException("Invalid transformation type " + transform);
            }
            // Any child tag other than value or constValue throws inside PatternValueFactory
            // rather than being skipped.
            var values = element.Elements().Select(PatternValueFactory.FromXml).Where(e => e != null).Select(e => e).ToList();
            if(values.Count == 0)
            {
                throw new UnsupportedPatternException("Complex value without any simple values");
            }

            return new PatternComplexValue(transformation, values);
        }
    }
}
