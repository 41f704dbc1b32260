using System.Activities;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Exceptions;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities;

/// <summary>
/// Reads the address of the page that the browser of the card shows.
/// </summary>
[LocalizedActivityCategory]
public class NGetUrl : BrowserActivityBase
{
    private readonly Lazy<IDriverAsyncService> _driverAsyncService;

    public NGetUrl() : this(null)
    {
    }

    internal NGetUrl(IServiceResolver serviceResolver) : base(serviceResolver)
    {
        // Resolved lazily, on first use.
        _driverAsyncService = CreateService<IDriverAsyncService>(serviceResolver);
    }

    [LocalizedCategory(nameof(Resources.CategoryOutput))]
    [LocalizedDisplayName(nameof(Resources.PropertyUrl))]
    public OutArgument<string> Url { get; set; }

    internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
    {
        var runtimeContext = PrepareRuntimeContext(context, cancellationToken);
        // Without a browser tab in the application runtime data, the activity fails before any
        // driver call.
        var browserTab = GetBrowserTab(runtimeContext.ApplicationRuntimeData)
            ?? throw new UiAutomationException(Resources.ExceptionNoBrowserTab);

        // The URL is read from the tab node itself; no element search takes place.
        var url = await _driverAsyncService.Value.GetAttributeAsync<string>(browserTab, UiNodeAttribute.Url);
        return new ActivityResult<string>(runtimeContext, browserTab, url);
    }

    internal override void OnEndExecute(ActivityContext context, ActivityResult result)
    {
        base.OnEndExecute(context, result);

        if (result is ActivityResult<string> urlResult)
        {
            // Left unset when Url is not bound.
            Url?.Set(context, urlResult.Value);
        }
    }
}
