using System.Collections.Generic;

namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// Asks the schema matching server to map the source schema's fields on the target's, keeping the
/// mappings the user set.
/// </summary>
internal record ServerSchemaMatchingRequest
{
    public Schema Source { get; init; }

    public Schema Target { get; init; }

    public IEnumerable<SourceTargetUserMapping> UserMappings { get; init; }
}
