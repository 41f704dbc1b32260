/*
 * Performs the same attribute read as the untyped activity, but its output is typed as T and shown
 * in the designer under the output category. When execution ends, the value from the base result
 * is copied into Result.
 */
using System.Activities;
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
[ActivityType(SelectionActivityType.GetAttributeT)]
[LocalizedActivityCategory]
[LocalizedDisplayName(nameof(Resources.ActivityNameGetAttribute))]
[LocalizedDescription(nameof(Resources.ActivityDescriptionGetAttribute))]
public class NGetAttributeGeneric<T> : NGetAttributeBase
{
    /// <inheritdoc />
    public NGetAttributeGeneric() : this(null) { }

    /// <inheritdoc />
    internal NGetAttributeGeneric(IServiceResolver? serviceResolver) : base(serviceResolver) { }

    /// <summary>
    /// The value of the attribute for the UiElement.
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryOutput))]
    [LocalizedDisplayName(nameof(Resources.PropertyAttributeValue))]
    [LocalizedDescription(nameof(Resources.PropertyAttributeValueDescription))]
    public OutArgument<T> Result { get; set; }

    /// <summary>
    /// The base end handling runs first, and the output copy follows it.
    /// </summary>
    internal override void OnEndExecute(ActivityContext context, ActivityResult result)
    {
        base.OnEndExecute(context, result);

        // A result of any other shape leaves Result unset.
        if (result is ActivityResult<object> typedResult)
        {
            // The value is held as object, so it goes through the untyped Set overload rather than
            // being converted to T here.
            context.Set(Result, typedResult.Value);
        }
    }
}
