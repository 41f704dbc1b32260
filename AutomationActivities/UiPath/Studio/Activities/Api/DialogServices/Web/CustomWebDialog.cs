using System.Collections.Generic;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.DialogServices.Web;

/// <summary>
/// Object that holds all the info that is passed-in to Studio in order to creat a custom web dialog.
/// </summary>
/// <typeparam name="T">Type of the result from the dialog.</typeparam>
[FeatureRequirement("DialogServiceV1")]
public sealed class CustomWebDialog<T>
{
    public string Name { get; set; }
    public string Render { get; set; }
    /// <summary>
    /// Starts empty, but the setter allows it to be replaced or set to null.
    /// </summary>
    public List<Script> Scripts { get; set; } = new();
    /// <summary>
    /// Starts as default(T), e.g. null for reference types.
    /// </summary>
    public T DefaultResult { get; set; }
    public DialogSize Size { get; set; }
}

[FeatureRequirement("DialogServiceV1")]
public sealed class Script
{
    public string Id { get; set; }
    public string Source { get; set; }
}

[FeatureRequirement("DialogServiceV1")]
public sealed class DialogSize
{
    public string Width { get; set; }
    public string Height { get; set; }
}
