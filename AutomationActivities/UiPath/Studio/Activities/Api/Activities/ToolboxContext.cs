using System.Activities.Presentation.Model;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Activities;

/// <summary>
/// Represents context containing information about the Toolbox environment
/// </summary>
[FeatureRequirement("ToolboxServicev1")]
public sealed class ToolboxContext
{
    /// <summary>
    /// Model item representing the root of the designer.
    /// </summary>
    public ModelItem DesignerRootModelItem { get; set; }
}
