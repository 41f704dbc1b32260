using System;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Activities;

/// <summary>
/// Represents data required to construct a toolbox item
/// </summary>
[FeatureRequirement("ToolboxServicev1")]
public sealed class ToolboxItem
{
    /// <summary>
    /// The tool box type.
    /// </summary>
    public string Kind { get; set; } = "DesignerItem";

    /// <summary>
    /// The tool box item id.
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// The id of the parent category.
    /// </summary>
    public string ParentId { get; set; }

    /// <summary>
    /// The order for this item in the toolbox.
    /// </summary>
    public int? OrderIndex { get; set; }

    /// <summary>
    /// The display name for the tool box.
    /// </summary>
    public string DisplayName { get; set; }

    /// <summary>
    /// The item description.
    /// </summary>
    public string Description { get; set; }
    
    /// <summary>
    /// The URL for the tool box icon.
    /// </summary>
    public string IconURL { get; set; }
    
    /// <summary>
    /// Delegate used to determine if the item should be visible.
    /// </summary>
    public Func<ToolboxContext, bool> GetIsVisible { get; set; }

    /// <summary>
    /// The type of the activity.
    /// </summary>
    public Type AssociatedType { get; set; }

    /// <summary>
    /// Feature that is required to use this item.
    /// Not having the feature enabled will disable the
    /// item from the Toolbox.
    /// </summary>
    [FeatureRequirement("FeatureServiceV1")]
    public string Feature { get; set; }

    /// <summary>
    /// The tags for the item.
    /// </summary>
    [FeatureRequirement("ToolboxServicev2")]
    public string[] Tags { get; set; } = Array.Empty<string>();

    /// <summary>
    /// Activity name synonyms.
    /// These are names that Studio will use under the hood to be able to find the activity in other languages, e.g. Find element is actually called FindElement and that is what the FTS code uses to find it.
    /// </summary>
    [FeatureRequirement("ToolboxSynonymsV1")]
    public string[] ActivityNameSynonyms { get; set; } = Array.Empty<string>();
}
