/*
 * Writes text into a UI element found by the target search, optionally reusing the element found
 * on an earlier run of the same instance. ExecuteAsync evaluates Text and AlterIfDisabled and
 * reports the start. It gets the node through GetCachedOrSearchNode and passes it with the timeout
 * to the action service. CacheMetadata flags an unbound Text as a validation error.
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

[ActivityType(SelectionActivityType.SetText)]
[LocalizedActivityCategory]
[LocalizedDisplayName(nameof(Resources.ActivityNameSetText))]
[LocalizedDescription(nameof(Resources.ActivityDescriptionSetText))]
public class NSetText : TargetBase
{
    private readonly Lazy<IDriverService> _driverService;
    /// <summary>
    /// Holds the node between executions of this instance; it is written only when
    /// CacheTargetElement is on, and its validity is checked before each reuse.
    /// </summary>
    private IUiNodeX _cachedUiNodeX;
        
    public NSetText() : this(null)
    {
    }

    internal NSetText(IServiceResolver serviceResolver) : base(serviceResolver)
    {
        _driverService = CreateService<IDriverService>(serviceResolver);
    }

    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertyText))]
    [LocalizedDescription(nameof(Resources.PropertyTextSetTextDescription))]
    [DefaultValue(null)]
    public InArgument<string> Text { get; set; }
        
    [LocalizedCategory(nameof(Resources.CategoryOptions))]
    [LocalizedDisplayName(nameof(Resources.PropertyCacheTargetElement))]
    [LocalizedDescription(nameof(Resources.PropertyCacheTargetElementDescription))]
    [DefaultValue(false)]
    public bool CacheTargetElement { get; set; }

    [LocalizedCategory(nameof(Resources.CategoryOptions))]
    [LocalizedDisplayName(nameof(Resources.PropertyAlterIfDisabled))]
    [LocalizedDescription(nameof(Resources.PropertyAlterIfDisabledDescription))]
    [NextArgumentSetting(nameof(AlterIfDisabled))]
    [DefaultValue(null)]
    public InArgument<bool> AlterIfDisabled { get; set; }

    protected override void CacheMetadata(NativeActivityMetadata metadata)
    {
        base.CacheMetadata(metadata);
        // Only a missing Text argument is flagged; a bound expression that evaluates to null is
        // not caught here.
        if (Text == null)
            metadata.AddValidationError(string.Format(Resources.FieldMustBeSetMessage, Resources.PropertyText));
    }

    internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
    {
        var runtimeContext = PrepareRuntimeContext(context, cancellationToken);
        var data = new SetTextData
        {
            Activity = this,
            Text = Text.Get(context),
            AlterIfDisabled = AlterIfDisabled.Get(context)
        };

        ActivityStart(runtimeContext, data);
        data.NodeX = await GetCachedOrSearchNode(runtimeContext, cancellationToken);
        data.Timeout = runtimeContext.GetExecuteTimeout();

        await ActivityActionService.Value.SetTextAsync(data, cancellationToken);
            
        return new ActivityResult(runtimeContext, data.NodeX);
    }

    private async Task<IUiNodeX> GetCachedOrSearchNode(IRuntimeContext context, CancellationToken cancellationToken)
    {
        // A cached node is reused without searching while the driver still reports it valid; a
        // stale node falls through to a fresh search.
        if (_cachedUiNodeX != null && _driverService.Value.IsValid(_cachedUiNodeX))
            return _cachedUiNodeX;

        var target = (await SearchAsync(context, cancellationToken))?.Target?.UiNode;

        // Nodes are cached only when the context reports no input element, so only nodes from this
        // activity's own search are kept. For example, the first run finds node A and stores it,
        // later runs reuse A while IsValid(A) holds, and once A goes invalid the search runs again
        // and replaces it.
        if (CacheTargetElement && !context.IsInputElementProvided)
            _cachedUiNodeX = target;

        return target;
    }
}
