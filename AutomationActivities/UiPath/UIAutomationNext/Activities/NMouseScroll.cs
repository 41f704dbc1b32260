/*
 * Scrolls the mouse wheel over a resolved UI target and can keep scrolling until a second,
 * searched element appears. ExecuteAsync checks the unit count, builds a MouseScrollData from the
 * activity arguments and the target's point offset, and resolves the target. It then does either
 * one scroll or the repeated scroll-and-search loop in MouseScrollToElementAsync. The node found
 * by that loop travels in the ActivityResult, and OnEndExecute writes it to
 * SearchedElement.OutUiElement.
 */
using System;
using System.Activities;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.UIAutomationNext.Properties;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;
#nullable enable
namespace UiPath.UIAutomationNext.Activities;

[ActivityType(SelectionActivityType.MouseScroll)]
[LocalizedActivityCategory]
[LocalizedDisplayName(nameof(Resources.ActivityNameMouseScroll))]
[LocalizedDescription(nameof(Resources.ActivityDescriptionMouseScroll))]
public class NMouseScroll : TargetWithInputMode
{
    /// <summary>
    /// Each service is created from the same resolver that is passed to the base class, and is read
    /// through Value only when first needed.
    /// </summary>
    private readonly Lazy<IDriverService> _driverService;
    private readonly Lazy<IDriverAsyncService> _driverAsyncService;
    private readonly Lazy<IUiInputService> _uiInputService;

    public NMouseScroll() : this(null)
    { }

    internal NMouseScroll(IServiceResolver? serviceResolver) : base(serviceResolver)
    {
        _driverService = CreateService<IDriverService>(serviceResolver);
        _driverAsyncService = CreateService<IDriverAsyncService>(serviceResolver);
        _uiInputService = CreateService<IUiInputService>(serviceResolver);
    }

    [LocalizedCategory(nameof(Resources.CategoryOptions))]
    [LocalizedDisplayName(nameof(Resources.PropertyScrollDirection))]
    [LocalizedDescription(nameof(Resources.PropertyScrollDirectionDescription))]
    public InArgument<NScrollDirection> Direction { get; set; }

    [LocalizedCategory(nameof(Resources.CategoryOptions))]
    [LocalizedDisplayName(nameof(Resources.PropertyScrollMovementUnits))]
    [LocalizedDescription(nameof(Resources.PropertyScrollMovementUnitsDescription))]
    public InArgument<int> MovementUnits { get; set; }

    [LocalizedCategory(nameof(Resources.CategoryOptions))]
    [LocalizedDisplayName(nameof(Resources.PropertySearchedElement))]
    [LocalizedDescription(nameof(Resources.PropertySearchedElementDescription))]
    [DefaultValue(null)]
    public SearchedElement SearchedElement { get; set; }

    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertyCursorMotionType))]
    [LocalizedDescription(nameof(Resources.PropertyCursorMotionTypeDescription))]
    [DefaultValue(null)]
    public InArgument<CursorMotionType> CursorMotionType { get; set; }

    [LocalizedCategory(nameof(Resources.CategoryOptions))]
    [LocalizedDisplayName(nameof(Resources.PropertyKeyModifiers))]
    [LocalizedDescription(nameof(Resources.PropertyKeyModifiersMouseScrollDescription))]
    public InArgument<NKeyModifiers> KeyModifiers { get; set; }

    /// <summary>
    /// SearchedElement?.Target adds a null entry when no searched element is configured, so the
    /// array always has two slots.
    /// </summary>
    public override IReadOnlyList<string> GetObjectReferences()
        => HasObjectReferences.GetReferences(new IObjectReference[] { Target, SearchedElement?.Target });

    protected override void CacheMetadata(NativeActivityMetadata metadata)
    {
        base.CacheMetadata(metadata);
        // Registers the searched element's own arguments with the workflow metadata, so its
        // Timeout can be read and its OutUiElement set at run time.
        SearchedElement?.CacheMetadata(metadata);
    }

    internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
    {
        var runtimeContext = PrepareRuntimeContext(context, cancellationToken);

        var movementUnits = MovementUnits.Get(context);
        // Zero or negative values fail here, before any UI search or input is attempted.
        if (movementUnits < 1)
            throw new UiAutomationException(string.Format(Resources.ScrollMovementUnitsCanNotBeLowerThan1, Resources.PropertyScrollMovementUnits));

        // With no point offset, the scroll point defaults to Center with X and Y both 0; unset X
        // or Y arguments also fall back to 0.
        var pointOffset = Target?.PointOffset;
        var data = new MouseScrollData
        {
            Activity = this,
            Direction = Direction.Get(context),
            MovementUnits = movementUnits,
            InputMethod = InteractionMode.ToInputMethod(runtimeContext),
            CursorMotionType = CursorMotionType.Get(context),
            KeyModifiers = KeyModifiers.Get(context),
            OffsetPosition = pointOffset?.Position ?? NPosition.Center,
            OffsetX = (float)(pointOffset?.X?.Get(context) ?? 0),
            OffsetY = (float)(pointOffset?.Y?.Get(context) ?? 0)
        };

        IUiNodeX? searchedNode = null;
        var tryScrollUntilElementFoundTimeout = 0;
        if (SearchedElement != null)
        {
            // An unset Timeout defaults to 0.2. After each scroll this becomes the per-attempt
            // search timeout, not the limit on the whole loop.
            SearchedElement.Timeout.SetIfNull(context, 0.2);
            // The searched element's target arguments must be resolved before SearchAsync and the
            // later per-attempt searches use them.
            ResolveTargetArguments(SearchedElement.Target, context);

            tryScrollUntilElementFoundTimeout = SearchedElement.Timeout.GetAsMilliseconds(context);
        }

        ActivityStart(runtimeContext, data);
        // The secondary target is registered before the main search runs. When SearchedElement is
        // null, null is passed.
        SetSecondaryTarget(runtimeContext, SearchedElement?.Target);
        var resolved = await SearchAsync(runtimeContext, cancellationToken);
        // When no target node is resolved, both scroll paths are skipped and the result carries
        // whatever NodeX holds.
        if (resolved?.Target is { } node)
        {
            data.NodeX = node.UiNode;
            // NodeX is set first because data, which carries the node, is passed to this call and
            // to UpdateInputModeIfRequired.
            await _uiInputService.Value.ToTopParentPositionAsync(data);
            data.UpdateInputModeIfRequired(resolved, runtimeContext);

            // Telemetry records the input method after UpdateInputModeIfRequired may have changed
            // it.
            SetTelemetryData(data.InputMethod, runtimeContext);

            if (SearchedElement == null)
                await MouseScrollAsync(data, cancellationToken);
            else
                searchedNode = await MouseScrollToElementAsync(runtimeContext, data, tryScrollUntilElementFoundTimeout, cancellationToken);
        }

        // searchedNode stays null when no searched element is configured or when the scroll loop
        // was never reached.
        return new ActivityResult<IUiNodeX>(runtimeContext, data.NodeX!, searchedNode);
    }

    internal override void OnEndExecute(ActivityContext context, ActivityResult result)
    {
        base.OnEndExecute(context, result);
        // The output is written only when a searched element is configured and the result carries
        // a node value.
        if (SearchedElement != null && result is ActivityResult<IUiNodeX> actionResult)
            context.Set(SearchedElement.OutUiElement, UiElementProvider.Value?.Create(actionResult.Value));
    }

    private Task MouseScrollAsync(IMouseScrollData data, CancellationToken cancellationToken)
        => ActivityActionService.Value.MouseScrollAsync(data, cancellationToken);

    /// <summary>
    /// First looks for the element with a zero timeout and without scrolling; if it is already
    /// present, it is scrolled into view and returned. Otherwise each pass scrolls once and then
    /// searches for up to the per-attempt timeout (for example 200 ms), until the element is found
    /// or the activity's execute timeout expires. Cancellation returns null instead of throwing,
    /// and a timeout without a match throws.
    /// </summary>
    private async Task<IUiNodeX?> MouseScrollToElementAsync(
        IRuntimeContext runtimeContext,
        IMouseScrollData data,
        int timeout,
        CancellationToken cancellationToken)
    {
        var searchedElement = await FindSearchedElementAsync(runtimeContext, 0, cancellationToken);
        if (searchedElement != null)
        {
            _driverService.Value.TryScrollIntoView(searchedElement);
            return searchedElement;
        }

        // The token combines the activity's execute timeout with the caller's cancellation token.
        // Because the loop is do-while, at least one scroll happens even when time has already run
        // out.
        var timeoutToken = new TimeoutToken(runtimeContext.GetExecuteTimeout(), cancellationToken);
        do
        {
            // Cancellation is checked only at the start of each pass, so an ongoing scroll or
            // search is not interrupted by this check.
            if (cancellationToken.IsCancellationRequested)
                return null;
            
            await ActivityActionService.Value.MouseScrollAsync(data, cancellationToken);

            searchedElement = await FindSearchedElementAsync(runtimeContext, timeout, cancellationToken);
            if (searchedElement != null)
            {
                _driverService.Value.TryScrollIntoView(searchedElement);
                break;
            }
        } while (!timeoutToken.IsTimedOut);

        if (searchedElement == null)
            throw new UiAutomationException(Resources.UnableToFindSearchedElementError);

        return searchedElement;
    }

    /// <summary>
    /// Searches with a cloned runtime context that carries the given timeout and an empty Optional
    /// element. Callers reach this only when SearchedElement is set, and its Target is assumed
    /// non-null.
    /// </summary>
    private Task<IUiNodeX?> FindSearchedElementAsync(IRuntimeContext runtimeContext, int timeout, CancellationToken cancellationToken)
    {
        return SearchNodeAsync(
            runtimeContext.Clone(
                0,
                null,
                null,
                null,
                timeout,
                false,
                null,
                null,
                null,
                new UiPath.UIAutomationCore.Optional<UiPath.Core.Activities.IUiElement>(null)
            ),
            SearchedElement!.Target!, cancellationToken);
    }
}
