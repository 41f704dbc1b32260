/*
 * Exposes an attribute read from a UI element as an untyped workflow output, and hides the
 * activity from property browsing. The base class does the lookup, and when it ends, OnEndExecute
 * copies the value into Result. CacheMetadata registers Result as an optional runtime argument.
 */
using System.Activities;
using System.ComponentModel;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities;

/// <summary>
/// Activity that retrieves value of an attribute from an element
/// </summary>
[ActivityType(SelectionActivityType.GetAttribute)]
[LocalizedActivityCategory]
[LocalizedDisplayName(nameof(Resources.ActivityNameGetAttribute))]
[LocalizedDescription(nameof(Resources.ActivityDescriptionGetAttribute))]
[Browsable(false)]
public class NGetAttribute : NGetAttributeBase
{
    /// <inheritdoc />
    public NGetAttribute() : this(null) { }

    /// <inheritdoc />
    internal NGetAttribute(IServiceResolver? serviceResolver) : base(serviceResolver) { }

    /// <summary>
    /// The value of the attribute for the UiElement.
    /// </summary>
    public OutArgument Result { get; set; }

    /// <summary>
    /// CacheMetadata.
    /// </summary>
    /// <param name="metadata">metadata.</param>
    protected override void CacheMetadata(NativeActivityMetadata metadata)
    {
        base.CacheMetadata(metadata);
        // Registered as optional, so a workflow may leave Result unbound, and the name passed
        // matches the property.
        metadata.AddRuntimeArgument(Result, nameof(Result), false);
    }

    internal override void OnEndExecute(ActivityContext context, ActivityResult result)
    {
        base.OnEndExecute(context, result);

        // A result is copied only when it carries an object value. Any other result shape leaves
        // Result untouched, after the base handling has already run.
        if (result is ActivityResult<object> typedResult)
        {
            context.Set(Result, typedResult.Value);
        }
    }
}
