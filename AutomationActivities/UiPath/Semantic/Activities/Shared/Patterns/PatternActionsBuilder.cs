/*
 * Turns pattern-action XML into a PatternActions object whose five lists collect type, anchor,
 * input value, framework info and date-time entries. The string overload parses the text and hands
 * the root to the XElement overload. That overload walks each action element under the root, reads
 * its required id, and then dispatches on the local name of each child. Any unsupported or
 * incomplete child aborts the whole parse with UnsupportedPatternException, so a caller gets
 * either a fully built result or nothing. Several children of one action may each add an entry
 * under the same id.
 */
using System;
using System.Collections.Immutable;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Serialization;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Shared.Patterns.Actions;
using UiPath.UIAutomationNext.Enums;
using UiPath.Semantic.Activities.Patterns;
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;
using Enum = System.Enum;

namespace UiPath.Semantic.Activities.Shared.Patterns
{
    internal static class PatternActionsBuilder
    {
        /// <summary>
        /// frameworkInfoType is needed only when the XML holds a frameworkInfo child; without it
        /// that child throws.
        /// </summary>
        public static PatternActions FromXml(string data, Type frameworkInfoType = null)
        { 
            var xml = XDocument.Parse(data).Root;
            return FromXml(xml, frameworkInfoType);
        }

        public static PatternActions FromXml(XElement xml, Type frameworkInfoType)
        { 
            var patternActions = new PatternActions();
            // Each direct child of the root is one action, and that action's own children describe
            // what it sets.
            foreach (var actionsXml in xml.Elements())
            {
                //extract action id
                var id = actionsXml.Attribute("id")?.Value;
                if (id == null)
                {
                    throw new UnsupportedPatternException($"Missing id attribute for action");
                }

                foreach (var actionElement in actionsXml.Elements())
                {
                    switch (actionElement.Name.LocalName)
                    {
                        case "type":
                        {
                            var type = actionElement.Attribute("name")?.Value;
                            // The name is matched against UIElementType ignoring case; an absent,
                            // empty or unknown name throws rather than being skipped.
                            if (!type.IsNullOrEmpty() && Enum.TryParse(type, true, out UIElementType elementType))
                            {
                                patternActions.SetTypes.Add(new TypeAction(id, elementType));
                            }
                            else
                            {
                                throw new UnsupportedPatternException($"Unsupported type for action: {type}");
                            }

                            break;
                        }
                        case "anchor":
                        {
                            var type = actionElement.Attribute("type")?.Value;

                            if (type.IsNullOrEmpty() || !Enum.TryParse(type, true, out AnchorType anchorType))
                            {
                                throw new UnsupportedPatternException($"Unsupported 'type' attribute for anchor {actionElement.Value}");
                            }

                            // A value element is preferred over constValue, and both go through
                            // the same factory.
                            var value = PatternValueFactory.FromXml(actionElement.ElementIgnoreNamespace("value") ?? 
                                                                    actionElement.ElementIgnoreNamespace("constValue")) ;

                            // complexValue is read even when a simple value exists; the ?? on the
                            // add below keeps the simple value when both are present.
                            var containerAction = PatternComplexValueFactory.FromXml(actionElement.ElementIgnoreNamespace("complexValue"));

                            // An anchor needs at least one of the three value forms (value,
                            // constValue or complexValue).
                            if (value == null && containerAction == null)
                            {
                                throw new UnsupportedPatternException($"Anchor without any value");
                            }

                            patternActions.SetAnchors.Add(new AnchorInfo(id, anchorType, value ?? containerAction));
                            break;
                        }
                        case "inputValue":
                        {
                            // Same precedence as for anchors: value first, then constValue, then
                            // complexValue.
                            var value = PatternValueFactory.FromXml(actionElement.ElementIgnoreNamespace("value") ?? 
                                                                    actionElement.ElementIgnoreNamespace("constValue"));

                            var containerAction = PatternComplexValueFactory.FromXml(actionElement.ElementIgnoreNamespace("complexValue"));

                            if (value == null && containerAction == null)
                            {
                                throw new UnsupportedPatternException($"InputValue without any value");
                            }

                            patternActions.SetValues.Add(new ValueInfo(id, value ?? containerAction));
                            break;
                        }
                        case "frameworkInfo":
                        {
                            if (frameworkInfoType == null)
                            {
                                throw new UnsupportedPatternException(
                                    "Framework info data set but type is null. (Are you missing FrameworkPropertiesAttribute?");
                            }

                            // Only the first child node is deserialized; any later siblings are
                            // ignored.
                            if (actionElement.FirstNode == null)
                            {
                                throw new UnsupportedPatternException("Framework info is empty");
                            }

                            // The serializer targets the caller's type with the pattern schema
                            // namespace as its default, and a new one is built for each
                            // frameworkInfo element.
                            var serializer = new XmlSerializer(frameworkInfoType, "http://automation.example/patterns/schema.xsd");
                            try
                            {
                                // An object that deserializes but does not implement
                                // IDOMFrameworkInfo is dropped without error.
                                if (serializer.Deserialize(actionElement.FirstNode.CreateReader()) is IDOMFrameworkInfo info)
                                {
                                    patternActions.SetFrameworkInfo.Add(new PatternFrameworkInfo(id, info));
                                }
                            }
                            catch (Exception e)
                            {
                                // Any deserialization failure, including malformed content, is
                                // rethrown as UnsupportedPatternException carrying the full text
                                // of the inner exception.
                                throw new UnsupportedPatternException(
                                    $"Failed to deserialize framework info structure into {frameworkInfoType.Name}: {e}");
                            }

                            break;
                        }
                        case "dateTimeInfo":
                        {
                            var dateTimeType = actionElement.Attribute("type")?.Value;
                            // The type attribute is mandatory; an empty string also fails TryParse
                            // and throws.
                            if ((dateTimeType == null) ||
                                !Enum.TryParse(dateTimeType, true, out DateTimeType elementType))
                            {
                                throw new UnsupportedPatternException(
                                    $"Unsupported dateTime type : {dateTimeType}");
                            }

                            var dateTimeComponent = actionElement.Attribute("component")?.Value;
                            // The component is optional. When it is absent or empty it stays None,
                            // and only a present but unparsable value throws.
                            var elementDateTimeComponentType = UiPath.Semantic.Activities.Enums.DateTimeComponentType.None;

                            if (!dateTimeComponent.IsNullOrEmpty() && !Enum.TryParse(dateTimeComponent, true,
                                    out elementDateTimeComponentType))
                            {
                                throw new UnsupportedPatternException(
                                    $"Unsupported dateTimeComponent type : {dateTimeComponent}");
                            }

                            patternActions.SetDateTimeInfo.Add(new PatternDateTimeInfo(id, elementType, elementDateTimeComponentType));
                            break;
                        }
                        default:
                            // Unknown tags are an error, not ignored, so a new tag needs its own
                            // case here.
                            throw new UnsupportedPatternException($"Unknown pattern tag: {actionElement.Name.LocalName}");
                    }
                }
            }
            return patternActions;
        }

    }
}
