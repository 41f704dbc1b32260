using System.ComponentModel;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Activities.Attributes;

namespace UiPath.UIAutomationNext.Activities;

/// <summary>
/// Base for targeted activities that pick an input method; also moves a legacy click offset into
/// the target's point offset.
/// </summary>
[BrowsableAttribute(false)]
public abstract class TargetWithInputMode : TargetBase, ITargetWithInputMode
{
    private ClickOffset? _clickOffset;

    private TargetAnchorable? _target;

    internal TargetWithInputMode(IServiceResolver? serviceResolver)
        : base(serviceResolver)
    {
    }

    [LocalizedCategory("CategoryOptions")]
    [LocalizedDisplayNameAttribute("PropertyInteractionMode")]
    [LocalizedDescription("PropertyInteractionModeClickDescription")]
    [DefaultValue(NChildInteractionMode.Automatic)]
    public virtual NChildInteractionMode InteractionMode { get; set; }

    /// <summary>
    /// The setter runs the transfer only when a different instance is assigned, so reassigning the
    /// same target does nothing.
    /// </summary>
    public override TargetAnchorable? Target
    {
        get => _target;
        set
        {
            // Load order of the two properties is unknown, so both setters try the transfer; it
            // completes on whichever arrives second.
            if (!ReferenceEquals(_target, value))
            {
                _target = value;
                TransferClickOffset();
            }
        }
    }


    /// <summary>
    ///     [DEPRECATED, KEEP FOR BACKWARDS COMPATIBILITY]
    ///     Specifies click point in the target element.
    /// </summary>
    /// <remarks>
    ///     This attribute is hidden for most targeted activities,
    ///     therefore it does not have a Display name or category.
    /// </remarks>
    [BrowsableAttribute(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Obsolete("The ClickOffset was moved in the Target property. Kept for backwards compatibility when loading older workflows")]
    public ClickOffset? ClickOffset
    {
        // Always reads as null so the legacy value is never written back; the setter only feeds
        // the transfer.
        get => null;
        set
        {
            if (!ReferenceEquals(_clickOffset, value))
            {
                _clickOffset = value;
                TransferClickOffset();
            }
        }
    }

    /// <summary>
    /// Records the used input method plus, only when they differ, the card and initial methods,
    /// keeping telemetry free of duplicate keys.
    /// </summary>
    internal void SetTelemetryData(InputMethod inputMethod, IRuntimeContext runtimeContext)
    {
        // Without a telemetry operation there is nowhere to write, so nothing is computed.
        if (TelemetryOperation is null)
        {
            return;
        }

        // get the current runtime context input method; do not pass the input, if any
        var runtimeContextInputMethod = InteractionMode.ToInputMethod(runtimeContext);

        // get the current expanded input method
        var expandedInputMethod = runtimeContext.InputElement is not null
            ? InputMethod.Undefined
            : runtimeContext.GetAppCardInteractionMode().ToInputMethod();

        // always set the input method
        TelemetryOperation.SetCustomDataKey(nameof(InputMethod), inputMethod.ToString());

        // set the card input method, if any; avoid double attaching a value to the capture operation
        if (runtimeContext.InputElement is null && inputMethod != expandedInputMethod)
        {
            TelemetryOperation.SetCustomDataKey("CardInputMethod", expandedInputMethod.ToString());
        }

        // set the initial input method, if any; avoid attaching the initial value if the input method is same in case of deprecated or unmapped values
        if (inputMethod != runtimeContextInputMethod)
        {
            TelemetryOperation.SetCustomDataKey("InitialInputMethod", runtimeContextInputMethod.ToString());
        }
    }

    /// <summary>
    /// Copies the legacy offset only when both pieces are present and the target has no point
    /// offset yet; an existing point offset wins.
    /// </summary>
    private void TransferClickOffset()
    {
        // found a click offset and an anchorable but no point offset, transfer it
        if (_clickOffset is null || _target is null || _target?.PointOffset is not null)
        {
            return;
        }
        _target.PointOffset = new PointOffset
        {
            Position = _clickOffset.OffsetPosition,
            X = _clickOffset.OffsetX,
            Y = _clickOffset.OffsetY,
        };
        // Cleared after the copy so a later target assignment cannot transfer it again.
        _clickOffset = null;
    }

    string? ITargetBase.DisplayName { get => base.DisplayName; set => base.DisplayName = value; }
}
