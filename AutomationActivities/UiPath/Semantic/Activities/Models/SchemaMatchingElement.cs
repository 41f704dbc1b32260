/*
 * Represents one source-to-target pair with a confidence score. Either side may be null, in which
 * case its identifier is null too.
 */
using UiPath.Semantic.Activities.Extensions;

namespace UiPath.Semantic.Activities.Models;

[System.Diagnostics.DebuggerDisplay("Source={SourceIdentifier}, Target={TargetIdentifier}, Score={Score}")]
internal class SchemaMatchingElement
{
    public string SourceIdentifier => SourceElement?.GetIdentifier();
    public string TargetIdentifier => TargetElement?.GetIdentifier();

    public ISchemaElement SourceElement { get; set; }
    public ISchemaElement TargetElement { get; set; }
    public double Score { get; set; } = 1.0;
}
