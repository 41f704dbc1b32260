/*
 * Holds the tag names, attribute names, XML namespaces and level values that the pattern parsers
 * share. Most lookups compare only local names. The uipath namespace separates context attributes
 * from matching attributes on a pattern node, and other namespaces select a comparer type.
 */
namespace UiPath.Semantic.Activities.Shared.Patterns
{
    internal static class PatternConstants
    {
        public const string UiContextAttribute = "uipath_context";
        public const string MatchTag = "match";
        public const string DataTag = "pattern";
        public const string ActionsTag = "actions";
        public const string MetadataTag = "metadata";
        public const string IncludesTag = "includes";
        public const string TransformationTag = "transformation";
        public const string ValueTag = "value";
        public const string ComplexValueTag = "complexValue";
        public const string ConstValueTag = "constValue";

        public const string NameTag = "name";
        public const string DescriptionTag = "description";

        public const string ResourceTag = "resource";

        public const string AttributeSource = "source";

        public const string AttributeTransformation = "transformation";

        public const string AttributeElementId = "elementId";

        public const string AttributeId = "id";

        public const string AttributeName = "name";
        public const string AttributeType = "type";
        public const string AttributeValue = "value";

        /// <summary>
        /// This holds the same string, "type", as AttributeType and ActionSetTypeTag, so the name
        /// alone cannot tell these uses apart.
        /// </summary>
        public const string AttributeDateTime = "type";

        public const string AttributeDateTimeComponent = "component";
        public const string AttributeExpression = "expression";

        /// <summary>
        /// PatternAttributeFactory rejects this name as a match attribute, but it is still allowed
        /// for value extraction.
        /// </summary>
        public const string DomAttributeInnerText = "innerText";


        public const string ContextAttributeId = "id";
        public const string ContextAttributeMaxLevel = "maxLevel";

        public const string ActionSetTypeTag = "type";
        public const string ActionSetAnchorTag = "anchor";
        public const string ActionSetInputValueTag = "inputValue";

        public const string ActionsDateTimeInfoTag = "dateTimeInfo";
        public const string ActionsFrameworkInfoTag = "frameworkInfo";

        public const string ApplicationNamespace = "";
        public const string DriverNamespace = "http://uipath.org/patterns/driver.xsd";
        public const string UipathNamespace = "http://uipath.org/patterns/uipath.xsd";
        public const string XmlNamespace = "http://uipath.org/patterns/schema.xsd";

        /// <summary>
        /// NamespaceStart and NamespaceEnd wrap fragment text in one root element that declares the
        /// default, uipath and driver prefixes. This lets fragments that use those prefixes parse
        /// as a single document.
        /// </summary>
        public static readonly string NamespaceStart = $"<uipath:root xmlns=\"{XmlNamespace}\" xmlns:uipath=\"{UipathNamespace}\" xmlns:driver=\"{DriverNamespace}\">";
        public const string NamespaceEnd = "</uipath:root>";

        public const int MaxLevelNoLimit = -1;
        /// <summary>
        /// PatternContextFactory uses 0 when maxLevel is missing or not an integer.
        /// PatternDataFactory also resets the root node's level to 0 and keeps only its id.
        /// </summary>
        public const int MaxLevelDefaultValue = 0;
    }
}
