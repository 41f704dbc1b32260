/*
 * Turns a value or constValue element into an IPatternValue. Other tags throw, and a null element
 * yields null. A value points to a match node by its elementId attribute and may have a source
 * attribute and a transformation child, which TransformationFactory builds. A constValue holds the
 * literal text of its value attribute.
 */
using System.Xml.Linq;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Shared.Patterns.Actions;
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;

namespace UiPath.Semantic.Activities.Shared.Patterns
{
    internal static class PatternValueFactory
    {
        public static IPatternValue FromXml(XElement element)
        {
            if(element == null)
            {
                return null;
            }

            switch(element.Name.LocalName)
            {
                case PatternConstants.ValueTag:
                    return CreateValue(element);
                case PatternConstants.ConstValueTag:
                    return CreateConstValue(element);
            }
            throw new UnsupportedPatternException("Unknown value type " + element.Name.LocalName);
        }
        private static PatternValue CreateValue(XElement element)
        {
            var nodeId = element.Attribute(PatternConstants.AttributeElementId)?.Value;
            if(nodeId == null)
            {
                throw new UnsupportedPatternException("Missing 'elemId' field in value");
            }

            var transformationXML = element.ElementIgnoreNamespace(PatternConstants.TransformationTag);
            // Only the first transformation child is read; without one, the value has no
            // transformation.
            var transformation = transformationXML == null ? null : TransformationFactory.FromXml(transformationXML);
            return new PatternValue(nodeId)
            {
                SourceField = element.Attribute(PatternConstants.AttributeSource)?.Value,
                Transformation = transformation
            };
        }
        
        private static PatternConstValue CreateConstValue(XElement element)
        {
            // An empty value attribute is accepted; only a missing one throws.
            var value = element.Attribute(PatternConstants.AttributeValue)?.Value;
            if(value == null)
            {
                throw new UnsupportedPatternException("Missing 'value' attribute for constValue");
            }

            return new PatternConstValue(value);
        }
    }
}
