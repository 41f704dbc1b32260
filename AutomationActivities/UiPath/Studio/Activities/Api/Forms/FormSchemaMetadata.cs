using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Forms;

/// <summary>
/// Represents the result of form schema generation containing the form ID and schema type.
/// </summary>
[FeatureRequirement("FormsV1")]
public sealed record FormSchemaMetadata
{
    /// <summary>
    /// The null! default only silences nullable warnings, so creators must assign Id and Kind.
    /// </summary>
    public FormSourceId Id { get; set; } = null!;

    public string Kind { get; set; } = null!;

    public override string ToString()
    {
        // Replaces the record's generated member listing; "Form" is joined to the Id's text with
        // no separator.
        return $"Form{Id}";
    }
}
