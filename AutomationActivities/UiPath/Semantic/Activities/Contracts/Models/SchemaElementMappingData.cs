using UiPath.Semantic.Activities.Contracts.Models;

namespace UiPath.Semantic.Activities.Contracts.Models
{
    /// <summary>
    /// Represents a mapping between a source element and a target element.
    /// </summary>
    public class SchemaElementMappingData
    {
        /// <summary>
        /// Mappings are created only inside this assembly. Both identifiers are stored as passed,
        /// with no null or empty checks and no link to the elements themselves.
        /// </summary>
        internal SchemaElementMappingData(string sourceIdentifier, string targetIdentifier)
        {
            SourceIdentifier = sourceIdentifier;
            TargetIdentifier = targetIdentifier;
        }

        /// <summary>
        /// Gets the identifier of the source element.
        /// </summary>
        public string SourceIdentifier { get; }

        /// <summary>
        /// Gets the identifier of the target element.
        /// </summary>
        public string TargetIdentifier { get; }
    }
}
