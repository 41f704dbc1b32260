/*
 * Builds a transformation from its XML element. Only the Regex type, parsed case-insensitively, is
 * accepted, and it requires an expression attribute. Any other TransformationType, including ones
 * the enum defines, throws UnsupportedPatternException.
 */
using System;
using System.Xml.Linq;
using UiPath.Semantic.Activities.Shared.Patterns.Actions;
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;

namespace UiPath.Semantic.Activities.Shared.Patterns
{
    internal static class TransformationFactory
    {
        public static BaseTransformation FromXml(XElement xml)
        {
            var typeStr = xml.Attribute(PatternConstants.AttributeType)?.Value;
            if(typeStr == null || !Enum.TryParse(typeStr, true, out TransformationType transformationType) || transformationType != TransformationType.Regex)
            {
                throw new UnsupportedPatternException("Unsupported type for transformation: " + typeStr);
            }

            // The expression is passed on as written, and no regex parsing happens here.
            var expression = xml.Attribute(PatternConstants.AttributeExpression)?.Value;
            if(expression == null)
            {
                throw new UnsupportedPatternException("Missing 'expression' attribute for transformation");
            }

            return new TransformationRegex(expression);
        }
    }
}
