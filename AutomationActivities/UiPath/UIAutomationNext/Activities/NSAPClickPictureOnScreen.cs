/*
 * Clicks a picture element in SAP that is located through the target search. Options cover the
 * click type, key modifiers, disabled elements and activating the item before the click.
 * ExecuteAsync copies the argument values and the X/Y point offset from Target into
 * SAPClickPictureOnScreenData and reports the start. It then searches for the target, sets its
 * node and the execute timeout, and awaits the action service. The result returns data.NodeX.
 */
using System.Activities;
using System.ComponentModel;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models.ActivityActions;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities;

[ActivityType(SelectionActivityType.NSAPClickPictureOnScreen)]
[LocalizedActivityCategory]
[LocalizedDisplayName(nameof(Resources.ActivityNameSAPClickPictureOnScreen))]
[LocalizedDescription(nameof(Resources.ActivityDescriptionSAPClickPictureOnScreen))]
public class NSAPClickPictureOnScreen : TargetBase
{
    public NSAPClickPictureOnScreen() : this(null)
    {
    }

    internal NSAPClickPictureOnScreen(IServiceResolver serviceResolver) : base(serviceResolver)
    {
    }

    /// <summary>
    /// Gets or sets the key modifiers
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryOptions))]
    [LocalizedDisplayName(nameof(Resources.PropertyKeyModifiers))]
    [LocalizedDescription(nameof(Resources.PropertyKeyModifiersDescription))]
    [DefaultValue(null)]
    public InArgument<NKeyModifiers> KeyModifiers { get; set; }

    /// <summary>
    /// Gets or sets the desired mouse button type for the activity
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertyClickType))]
    [LocalizedDescription(nameof(Resources.PropertyClickTypeDescription))]
    [DefaultValue(null)]
    public InArgument<NClickType> ClickType { get; set; }

    /// <summary>
    /// Gets or sets whether a disabled element may be altered
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryOptions))]
    [LocalizedDisplayName(nameof(Resources.PropertyAlterIfDisabled))]
    [LocalizedDescription(nameof(Resources.PropertyAlterIfDisabledDescription))]
    [NextArgumentSetting(nameof(AlterIfDisabled))]
    [DefaultValue(null)]
    public InArgument<bool> AlterIfDisabled { get; set; }

    /// <summary>
    /// Gets or sets whether the item should be activated before performing the click action
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryOptions))]
    [LocalizedDisplayName(nameof(Resources.PropertyActivate))]
    [LocalizedDescription(nameof(Resources.PropertyActivateBeforeClickDescription))]
    [DefaultValue(null)]
    public InArgument<bool> ActivateBefore { get; set; }

    internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
    {
        var runtimeContext = PrepareRuntimeContext(context, cancellationToken);

        // The offset is read from the Target's point offset. A null Target or null PointOffset
        // leaves pointOffset null.
        var pointOffset = Target?.PointOffset;
        // Each offset axis falls back to 0 on its own. For example, a PointOffset with X set to 10
        // and no Y gives offsets (10, 0).
        var data = new SAPClickPictureOnScreenData()
        {
            Activity = this,
            KeyModifiers = KeyModifiers.Get<NKeyModifiers>(context),
            PictureOffsetX = pointOffset?.X?.Get(context) ?? 0,
            PictureOffsetY = pointOffset?.Y?.Get(context) ?? 0,
            ClickType = ClickType.Get<NClickType>(context),
            AlterIfDisabled = AlterIfDisabled.Get<bool>(context),
            ActivateBefore = ActivateBefore.Get<bool>(context),
        };

        // The start is reported before the search, so a failed search happens after the start.
        ActivityStart(runtimeContext, data);

        var searchResult = await SearchAsync(runtimeContext, cancellationToken); // use search for this activity
        // The node to click is taken from the search result.
        data.NodeX = searchResult.Target.UiNode;
        // The timeout is read after the search and just before the service call.
        data.Timeout = runtimeContext.GetExecuteTimeout();
        await ActivityActionService.Value.SAPClickPictureOnScreenAsync(data, cancellationToken);

        return new ActivityResult(runtimeContext, data.NodeX);
    }
}
