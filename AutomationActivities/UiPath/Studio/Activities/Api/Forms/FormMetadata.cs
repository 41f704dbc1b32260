using UiPath.Api.Attributes;
namespace UiPath.Studio.Activities.Api.Forms;

/// <summary>
/// This object holds metadata about a form.
/// For now, it contains the same information as a <see cref="FormSourceId"/>, but it might evolve to contain more.
/// </summary>
[FeatureRequirement("FormsV1")]
public sealed record FormMetadata
{
    public FormSourceId Id { get; set; }
    public string DisplayName { get; set; }
    public string Kind { get; set; }

    public override string ToString()
    {
        // Falls back to "Form" followed by Id's value. Id "x" gives "Formx", and a null Id gives
        // just "Form".
        return DisplayName ?? $"Form{Id}";
    }
}
