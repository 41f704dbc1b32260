using System.Diagnostics.CodeAnalysis;

namespace UiPath.DocumentProcessing.Contracts.Taxonomy
{
    /// <summary>
    /// A taxonomy field definition. FieldsConverter uses only FieldId and Type.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class Field
    {
        public string FieldId { get; set; }
        public string FieldName { get; set; }
        public bool IsMultiValue { get; set; }
        public FieldType Type { get; set; }
        public string DeriveFieldsFormat { get; set; }
        /// <summary>
        /// Components nest further Field definitions.
        /// </summary>
        public Field[] Components { get; set; }
        public string[] SetValues { get; set; }
        public MetadataEntry[] Metadata { get; set; }
        public RuleSet RuleSet { get; set; }
    }

    [ExcludeFromCodeCoverage]
    internal class RuleSet
    {
        public Criticality Criticality { get; set; }
        public Rule[] Rules { get; set; }
    }

    [ExcludeFromCodeCoverage]
    internal class MetadataEntry
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    [ExcludeFromCodeCoverage]
    internal class Rule
    {
        public string Name { get; set; }
        public RuleType Type { get; set; }
        public LogicalOperator LogicalOperator { get; set; }
        public ComparisonOperator ComparisonOperator { get; set; }
        public string Expression { get; set; }
        public string[] SetValues { get; set; }
    }
}
