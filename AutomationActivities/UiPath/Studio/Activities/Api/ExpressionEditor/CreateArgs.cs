using System.Activities.Presentation.Model;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.ExpressionEditor;

/// <summary>
/// Parameters for creating an expression editor.
/// </summary>
[FeatureRequirement(Constants.ExpressionEditorV1)]
public sealed class CreateArgs
{
    /// <summary>
    /// Gets or sets the <see cref="ModelItem"/> to edit with expression editor.
    /// </summary>
    public ModelItem ModelItem { get; set; }

    /// <summary>
    /// A value indicating whether the model item is multiline.
    /// </summary>
    public bool IsMultiline { get; set; }
}
