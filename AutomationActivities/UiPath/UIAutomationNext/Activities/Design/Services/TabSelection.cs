/*
 * Turns a chosen browser tab into a target application. SelectTab checks the tab's node through
 * the async driver service, activates the tab, and builds the application from that node. If
 * asked, it then stores the application's screenshot.
 */
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    internal class TabSelection : ITabSelection
    {
        readonly IDriverApplicationService _driverApplicationService;
        readonly IDriverAsyncService _driverAsyncService;
        readonly ITaggedLogger _logger;
        readonly ISaveAndRestoreStudioFactory _saveAndRestoreStudioFactory;
        readonly IScreenshotService _screenshotStore;
        readonly IBrowserTabsService _browserTabsService;

        public TabSelection(IDriverApplicationService driverApplicationService, IDriverAsyncService driverAsyncService, ITaggedLoggerFactory loggerFactory, ISaveAndRestoreStudioFactory saveAndRestoreStudioFactory, IScreenshotService screenshotStore, IBrowserTabsService browserTabsService)
        {
            _driverApplicationService = driverApplicationService;
            _driverAsyncService = driverAsyncService;
            _logger = loggerFactory.Create<TabSelection>();
            _saveAndRestoreStudioFactory = saveAndRestoreStudioFactory;
            _screenshotStore = screenshotStore;
            _browserTabsService = browserTabsService;
        }

        public async Task<ITargetApp> SelectTab(BrowserTabInfo tabInfo, bool saveImage = false)
        {
            // The keep-alive scope is disposed when the method exits, so it covers every driver
            // call below.
            using var keepAliveConnectionScope = new KeepAliveConnectionScope();
            // An invalid node ends the call before any activation, returning null, so callers must
            // handle a null application.
            if (!await _driverAsyncService.IsValidAsync(tabInfo.Node))
            {
                _logger?.Debug?.Write("Selected tab is not valid: " + tabInfo?.Title);
                return null;
            }
            // The Studio save-and-restore object is disposed asynchronously when the method exits,
            // even on exceptions, so it spans activation, application creation and screenshot
            // saving.
            await using var _ = await _saveAndRestoreStudioFactory.Create();
            await _browserTabsService.ActivateTabAsync(tabInfo.Node);
            // Passing CancellationToken.None means application creation cannot be cancelled from
            // here.
            var application = await _driverApplicationService.CreateApplicationAsync(tabInfo.Node, CancellationToken.None);
            if (saveImage)
            {
                // The path returned by the store replaces InformativeScreenshot. Without
                // saveImage, that property keeps whatever CreateApplicationAsync set.
                var filePath = await _screenshotStore.SaveScreenshotAsync(application.ScreenshotBase64);

                application.InformativeScreenshot = filePath;
            }

            return application;
        }
    }
}
