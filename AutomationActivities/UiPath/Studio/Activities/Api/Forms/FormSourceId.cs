using UiPath.Api.Attributes;
namespace UiPath.Studio.Activities.Api.Forms;

/// <summary>
/// Represents a unique identifier for an opened form (in document, as a tab).
/// In the form designer addin, the opened documents are tab pages.
/// Every tab has a source. A source is a specific path.
/// The SourceID is based on that path, thus it is unique within the form designer
/// and can be used to uniquely identify a form.
/// </summary>
[FeatureRequirement("FormsV1")]
public sealed record FormSourceId
{
    /// <summary>
    /// Value is stored as given, including null. Record equality compares Value, so two ids built
    /// from the same path are equal.
    /// </summary>
    public FormSourceId(string value)
    {
        Value = value;
    }

    public string Value { get; }

    public override string ToString()
    {
        return Value;
    }
}
