/*
 * Checks an application element that was picked before the app selection changes, and builds a
 * replacement application element from it. The validation result decides the path: Invalid stops
 * with null, ModifiedApplication or DeletedModifiedApplication force a close, and any other result
 * goes on to create the application from the element's NodeX. The new application's selector is
 * checked, then its area and windows are collected. Each failure after validation shows an error
 * through the callback and returns null.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Enums;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder;


/// <summary>
/// Global provider for descriptor elements
/// </summary>
internal sealed partial class DriverDescriptorProvider : IDriverDescriptorProvider,
    IDescriptorProviderCore,
    IDescriptorProvider,
    IHighlightOptionsConfiguration,
    IDescriptorLogger,
    IDescriptorProviderDesigner,
    IAdvancedAnalysisProvider,
    IService,
    IDisposable,
    IDescriptorResizeableElementProvider,
    IDescriptorMouseWheelAware
{
    public async Task<IAppSelectionChanges?> BeforeAppSelectionChanged(IElementInfo added, IProgressCallback callback, CancellationToken token)
    {
        // Non-application elements, and application elements without a NodeX, reach the final null
        // return without validation or callback use.
        if (added.Type == ElementType.Application)
        {
            if (added.Application is IDriverDescriptorElement driverDescriptorElement && driverDescriptorElement.NodeX is { } nodeX)
            {
                var result = await this.ValidateElementAsync(driverDescriptorElement, callback, SelectionActivityType.None, true);

                if (result == ValidateResultType.Invalid)
                {
                    return null;
                }

                // Both modified results return ForceClose before the UI is hidden or any
                // application is created.
                if (result is ValidateResultType.ModifiedApplication or ValidateResultType.DeletedModifiedApplication)
                {
                    return AppSelectionChanges.ForceClose;
                }

                // Hiding happens only after validation has passed, so the Invalid and ForceClose
                // paths return before this call.
                await callback.HideUIIfNeededAsync();
                var app = await _driverApplicationService.CreateApplicationAsync(nodeX, token);

                if (app is null)
                {
                    await callback.ShowErrorAsync(UiPath_UIAutomationNext.IndicateApplicationError);
                    return null;
                }

                // If the selector cannot be parsed, the validity check is skipped and the flow
                // continues with the application as created.
                if (_selectionService.TryCreateSelector(app.Selector, out var selector))
                {
                    if (!_selectionService.IsValidApplication(selector))
                    {
                        // Remote desktop or remote application selectors get a different error
                        // message than other invalid portable applications.
                        await callback.ShowErrorAsync(_selectionService.IsRemoteDesktopOrApplication(selector) ? UiPath_UIAutomationNext.InvalidRemotePortableApplication : UiPath_UIAutomationNext.InvalidPortableApplication);
                        return null;
                    }
                }

                var applicationInfo = await GetApplicationInfo(app, driverDescriptorElement.NodeX, token);

                if (applicationInfo is null)
                {
                    await callback.ShowErrorAsync(UiPath_UIAutomationNext.IndicateApplicationError);
                    return null;
                }

                // The element keeps the source NodeX and takes CombinedArea and ApplicationWindows
                // from the collected application info.
                var appElement = new ApplicationDescriptorElement(app)
                {
                    NodeX = driverDescriptorElement.NodeX,
                    CombinedArea = applicationInfo.Area,
                    ApplicationWindows = applicationInfo.Windows
                };

                // The returned change set holds just this one new element.
                return new AppSelectionChanges { appElement };
            }
        }

        return null;
    }
}
