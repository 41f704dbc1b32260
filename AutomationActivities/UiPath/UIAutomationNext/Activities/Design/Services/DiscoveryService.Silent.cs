/*
 * Finds the names of form fields on a web page for the designer. DiscoverAsync minimizes the
 * Studio window, runs DiscoverInternalAsync and restores the window afterward. The internal pass
 * checks the browser type, activates the target application, starts a consumption operation and
 * attaches a debugger scope. It then takes a screenshot for the semantic cache options and shows a
 * progress toast while the semantic runtime builds a cache whose schema supplies the field names.
 * Cancellation is checked between steps and ends the pass with null, while failures throw
 * DiscoverFormFieldsException.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Properties;
using IScreenshotService = UiPath.Semantic.Activities.Services.Contracts.IScreenshotService;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

internal class DiscoverFieldsService : IDiscoverFieldsService
{
    private readonly ISemanticRuntimeService _semanticRuntimeService;
    private readonly IDriverApplicationService _driverApplicationService;
    private readonly IBrowserTabsService _browserTabsService;
    private readonly IDiscoverFieldsProgressScopeFactory _progressScopeFactory;
    private readonly IScreenshotService _screenshotService;
    private readonly IBrowserDebuggerScopeFactory _browserDebuggerScopeFactory;
    private readonly ISaveAndRestoreStudioFactory _saveAndRestoreStudioFactory;
    private readonly ISemanticActivityConsumptionService _consumptionService;
    private readonly IOperationContextService _contextService;
    private IStudioWindowService _studioWindowService;

    public DiscoverFieldsService(
        ISemanticRuntimeService semanticRuntimeService,
        IDriverApplicationService driverApplicationService,
        ISaveAndRestoreStudioFactory saveAndRestoreStudioFactory,
        IBrowserTabsService browserTabsService,
        IDiscoverFieldsProgressScopeFactory progressScopeFactory,
        IScreenshotService screenshotService,
        IBrowserDebuggerScopeFactory browserDebuggerScopeFactory,
        IStudioWindowService studioWindowService,
        ISemanticActivityConsumptionService consumptionService,
        IOperationContextService contextService)
    {
        _semanticRuntimeService = semanticRuntimeService;
        _driverApplicationService = driverApplicationService;
        _browserTabsService = browserTabsService;
        _progressScopeFactory = progressScopeFactory;
        _screenshotService = screenshotService;
        _browserDebuggerScopeFactory = browserDebuggerScopeFactory;
        _saveAndRestoreStudioFactory = saveAndRestoreStudioFactory;
        _studioWindowService = studioWindowService;
        _consumptionService = consumptionService;
        _contextService = contextService;
    }

    /// <summary>
    /// The finally block restores the Studio window whether discovery returns fields, returns null
    /// on cancellation or throws; the keep-alive scope spans the whole pass.
    /// </summary>
    public async Task<string[]> DiscoverAsync(ITargetApp targetApp, CancellationToken token)
    {
        using var connectionScope = new KeepAliveConnectionScope();

        try
        {
             _studioWindowService.Minimize();
             
            return await DiscoverInternalAsync(targetApp, token);
        }
        finally
        {
            _studioWindowService.Restore();
        }
    }

    /// <summary>
    /// Completes at once and ignores the node; it is still awaited as a step of the discovery
    /// sequence.
    /// </summary>
    public Task ActivateTabIfNeededAsync(IUiNodeX nodeX)
    {
        return Task.CompletedTask;
    }

    private async Task<string[]> DiscoverInternalAsync(ITargetApp targetApp, CancellationToken token)
    {
        // Unsupported browsers are rejected before any application is activated.
        if (!Constants.SemanticRuntimeBrowserTypes.Contains(targetApp.BrowserType))
        {
            throw new UnsupportedBrowserException();
        }

        var nodeX = await _driverApplicationService.ActivateApplicationAsync(targetApp, token);
        // Cancellation here and at each later check returns null instead of throwing, so callers
        // must treat a null array as cancelled.
        if (token.IsCancellationRequested)
        {
            return null;
        }

        if (nodeX == null)
        {
            throw new Exceptions.DiscoverFormFieldsException(UiPath_UIAutomationNext.ApplicationNotFound);
        }
        
        await ActivateTabIfNeededAsync(nodeX);
        if (token.IsCancellationRequested)
        {
            return null;
        }
        
        if (!Features.EnablePrintWindowScreenshot)
        {
            // The animation for switching the tab can cause the screenshot to be blurry
            await Task.Delay(500); 
        }

        if (token.IsCancellationRequested)
        {
            return null;
        }
        
        // The context is tagged and an operation is started before any page work. ConsumeAsync is
        // reached only when fields are found, so cancelled or failed passes return or throw
        // without consuming.
        var context = _contextService.GetCurrentContext();
        context.Feature = SemanticFeature.DiscoveryUi;
        context.OperationId = await _consumptionService.StartAsync(token);
        
        if (token.IsCancellationRequested)
        {
            return null;
        }
        
        // Declared with using so it is disposed when the method exits, after the progress scope,
        // which is disposed at the end of its own block.
        var debuggerScope = _browserDebuggerScopeFactory.CreateScope();
        using var _ = debuggerScope;
        
        await debuggerScope.AttachAsync(nodeX, token);
        
        if (token.IsCancellationRequested)
        {
            return null;
        }
        
        // The screenshot is taken before the progress scope shows its toast, so the captured image
        // is taken before the toast appears.
        var opts = await GetSemanticCacheOptionsAsync(nodeX);

        var progressScope = _progressScopeFactory.Create();

        await using (progressScope)
        {
       
            await progressScope.AttachAsync(nodeX);

            // The token is not passed here, so building the cache runs to completion and
            // cancellation is checked only afterward.
            var semanticCache = await _semanticRuntimeService.GetSemanticCacheAsync(nodeX, opts, CancellationToken.None);

            if (semanticCache == null)
            {
                throw new Exceptions.DiscoverFormFieldsException(UiPath_UIAutomationNext.DiscoverFieldsFailed);
            }

            if (token.IsCancellationRequested)
            {
                return null;
            }
            
            // A missing or empty schema is treated the same way as a missing cache.
            var schema = semanticCache.GetSchema();
            if (schema == null || schema.IsEmpty)
            {
                throw new Exceptions.DiscoverFormFieldsException(UiPath_UIAutomationNext.DiscoverFieldsFailed);
            }
        
            // Blank display names are dropped; if none remain, discovery fails instead of
            // returning an empty array.
            var fields = schema.GetElements().Select(e => e.GetDisplayName(false)).Where(e => !string.IsNullOrWhiteSpace(e)).ToArray();
        
            if (fields.IsNullOrEmpty())
            {
                throw new Exceptions.DiscoverFormFieldsException(UiPath_UIAutomationNext.DiscoverFieldsFailed);
            }

            await _consumptionService.ConsumeAsync(token);
        
            return fields;
        }
    }

    /// <summary>
    /// Starts from the default options and copies in the screenshot area and the Base64 image; a
    /// null result or image leaves an empty rectangle and an empty string. The screenshot result is
    /// disposed once it has been encoded.
    /// </summary>
    private async Task<SemanticCacheOptions> GetSemanticCacheOptionsAsync(IUiNodeX nodeX)
    {
        var result = SemanticCacheOptions.Default;
        
        using (var screenshotResult = await _screenshotService.TakeScreenshotAsync(new TakeScreenshotRequest
                     {
                         IsBrowser = true,
                         Node = nodeX,
                     }))
        {
            result = result with
            {
                ScreenshotArea = screenshotResult?.ScreenshotArea ?? Rectangle.Empty,
                ScreenshotBase64 = screenshotResult?.Image?.ToBase64() ?? string.Empty,
            };
        }

        return result;
    }
}
