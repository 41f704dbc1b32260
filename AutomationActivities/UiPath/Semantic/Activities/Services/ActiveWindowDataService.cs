/*
 * Builds a snapshot of the window the user is working in, for either a live node or a result
 * captured by a trigger. The focused node is resolved first, from current focus and then from the
 * trigger result. The URL, the single-input classification and the Excel or Google Sheets
 * adjustments then run in that order on the node found. The single-input check uses the server's
 * app and website lists before falling back to web-script or geometry checks. No state is shared
 * between calls beyond the injected services.
 */
using System.Diagnostics;
using System.Drawing;
using Drawing = System.Drawing;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Services;

namespace UiPath.Semantic.Activities.Services;

internal class ActiveWindowDataService : IActiveWindowDataService
{
    /// <summary>
    /// Minimum text height, in scale-independent units, above which a focused document element
    /// counts as multiline in IsGenericTextBoxAsync.
    /// </summary>
    public const int DefaultMultilineTextboxLineHeightThreshold = 20;

    private readonly IDriverService _driverService;
    private readonly IApplicationFilterService _applicationFilterService;
    private readonly IWin32Service _win32Service;
    private readonly ISemaJsRunnerService _jsRunnerService;
    private readonly IUiRoleService _roleService;
    private readonly IExcelService _excelService;
    private readonly IGoogleSheetsService _googleSheetsService;
    private readonly IWindowAttachService _attachNodeService;
    private readonly IServerConfigurationService _serverConfigService;
    private readonly ITaggedLogger _logger;

    public ActiveWindowDataService(IDriverService driverService, IApplicationFilterService applicationFilterService,
        IWin32Service win32Service, ISemaJsRunnerService jsRunnerService,
        IUiRoleService roleService, IExcelService excelService,
        IWindowAttachService attachNodeService, IGoogleSheetsService googleSheetsService,
        ITaggedLoggerFactory loggerFactory, IServerConfigurationService serverConfigService)
    {
        _driverService = driverService;
        _applicationFilterService = applicationFilterService;
        _win32Service = win32Service;
        _jsRunnerService = jsRunnerService;
        _roleService = roleService;
        _excelService = excelService;
        _attachNodeService = attachNodeService;
        _googleSheetsService = googleSheetsService;
        _serverConfigService = serverConfigService;

        _logger = loggerFactory.Create<ActiveWindowDataService>();
    }

    public Task<ActiveWindowData> GetActiveWindowDataAsync(IUiNodeX? activeWindow, CancellationToken token)
    {
        return GetActiveWindowDataInternalAsync(null, activeWindow, token);
    }

    public Task<ActiveWindowData> GetActiveWindowDataAsync(FocusedNodeResult? activeWindowByTrigger,
        CancellationToken token)
    {
        return GetActiveWindowDataInternalAsync(activeWindowByTrigger, null, token);
    }

    /// <summary>
    /// Resolves to null when neither current focus nor the trigger result yields a node. Only one
    /// of the two arguments is non-null, depending on which public overload was called.
    /// </summary>
    private Task<ActiveWindowData?> GetActiveWindowDataInternalAsync(FocusedNodeResult? activeWindowByTrigger,
        IUiNodeX? parentWindowFilter, CancellationToken token)
    {
        // The whole lookup runs on the thread pool. The token is also passed here, so a
        // cancellation requested before the work starts cancels the task without running it.
        return Task.Run(async () =>
        {
            var perfLogger = _logger.GetPerformanceLogger(nameof(GetActiveWindowDataInternalAsync));
            perfLogger.StepStart(nameof(GetActiveWindowDataAsync));

            if (!TryGetFocusedNode(activeWindowByTrigger, parentWindowFilter, out var result))
            {
                return null;
            }

            var node = result!.Node;
            var processName = result.ProcessName;
            var resultCode = result.ResultCode;
            var applicationNode = result.ApplicationNode;

            var url = GetUrl(applicationNode, processName);

            // Being a using declaration, the scope lasts until the lambda returns, so it covers
            // every node query below.
            using var scope = new UiNodeCancellationScope(node, timeout: 0, token);

            var specializedApp = _applicationFilterService.GetSpecializedApp(processName);
            _logger.Debug?.Write($"Specialized app: {processName} -> {specializedApp}");

            perfLogger.StepStart(nameof(GetSingleInputTypeAsync));

            // Word and PowerPoint skip single-input detection entirely. Excel still runs it but
            // without the multiline requirement, so any document element or plain web input
            // qualifies there.
            var isMultilineTextboxCheckEnabled = specializedApp is not (SpecializedApp.Word or SpecializedApp.PowerPoint);
            var shouldCheckMultiline = specializedApp != SpecializedApp.Excel;

            var singleInputType = SingleInputType.None;
            // Detection is skipped for trigger-source results and when the resolved node is the
            // filter window itself.
            if (isMultilineTextboxCheckEnabled && !result.IsTriggerSource && !ReferenceEquals(result.Node, parentWindowFilter))
            {
                singleInputType = await GetSingleInputTypeAsync(applicationNode, node, shouldCheckMultiline, processName, url, token);
            }

            perfLogger.StepEnd(nameof(GetSingleInputTypeAsync));

            Drawing.Rectangle? areaOnScreen = null;
            // Excel is handled only when no single input was found. The target moves to the Win32
            // parent window when that parent is available, and an empty selection rectangle is
            // treated as no area. The node reported is then the application node rather than the
            // focused cell.
            if (singleInputType == SingleInputType.None && specializedApp == SpecializedApp.Excel)
            {
                var mainWindow = TryGetExcelMainWindow(applicationNode);
                if (mainWindow is not null)
                {
                    applicationNode = mainWindow;
                }

                var areaInfo = await _excelService.GetSelectionAreaOnScreen(applicationNode, token);
                if (areaInfo != Drawing.Rectangle.Empty)
                {
                    areaOnScreen = areaInfo;
                }

                node = applicationNode;
            }

            _logger.Debug?.Write($"Single input type: {singleInputType}.");

            // This runs after single-input detection, so a Google Sheets tab was classified by the
            // browser rules before its app type is overridden here.
            if (!string.IsNullOrWhiteSpace(url) && _googleSheetsService.IsEnabled && await _googleSheetsService.IsGoogleSheets(url))
            {
                specializedApp = SpecializedApp.GoogleSheets;
            }

            // Cancellation during the awaited calls above is surfaced here rather than returning
            // partial data.
            token.ThrowIfCancellationRequested();

            perfLogger.StepEnd(nameof(GetActiveWindowDataAsync));

            return new ActiveWindowData
            {
                Node = node,
                ApplicationNode = applicationNode,
                ResultCode = resultCode,
                SpecializedApp = specializedApp,
                SingleInputType = singleInputType,
                AreaOnScreen = areaOnScreen,
                Url = url,
                Title = _driverService.GetAttribute<string>(applicationNode, UiNodeAttribute.Title),
                WindowHandle = result.WindowHandle,
                IsFromFocus = !ReferenceEquals(result, activeWindowByTrigger),
            };
        }, token);
    }

    private string? GetUrl(IUiNodeX appNode, string processName)
    {
        // Only browser processes carry a URL. A non-null result is what later switches
        // single-input detection to the website rules.
        return SelectorService.IsBrowserExe(processName)
            ? _driverService.GetAttribute<string>(appNode, UiNodeAttribute.Url)
            : null;
    }

    private bool TryGetFocusedNode(FocusedNodeResult? activeWindowByTrigger, IUiNodeX? parentWindowFilter,
        out FocusedNodeResult? result)
    {
        // Live focus wins over the trigger result. The trigger result is returned as it stands,
        // without the process and ignore-list checks that TryGetFromFocus applies.
        if (TryGetFromFocus(parentWindowFilter, out result))
        {
            _logger.Debug?.Write($"TryGetFocusedNode ::: OK with TryGetFromFocus -> ProcessName={result?.ProcessName}");
            return true;
        }

        if (activeWindowByTrigger is null)
        {
            return false;
        }

        result = activeWindowByTrigger;

        _logger.Debug?.Write($"TryGetFocusedNode ::: OK with activeWindowByTrigger -> ProcessName={result?.ProcessName}");
        return true;
    }

    private bool TryGetFromFocus(IUiNodeX? parentWindowFilter, out FocusedNodeResult? fnResult)
    {
        fnResult = null;

        var perfLogger = _logger.GetPerformanceLogger(nameof(TryGetFromFocus));

        perfLogger.StepStart("TryFromFocus");
        // If focus cannot be read but a filter window was supplied, the filter window itself is
        // used with FocusNotChanged, so the caller still gets a result.
        if (!TryFromFocus(parentWindowFilter, out var result))
        {
            perfLogger.StepEnd("TryFromFocus");

            if (parentWindowFilter is null)
            {
                return false;
            }

            result = new FromFocusResult(parentWindowFilter, SelectionResultCode.FocusNotChanged);
        }
        perfLogger.StepEnd("TryFromFocus");

        var node = result!.Node;
        var resultCode = result.ResultCode;

        var processName = _driverService.GetAttribute<string>(node, UiNodeAttribute.Application);

        // A node with no application name is rejected outright, even when it came from the filter
        // window.
        if (string.IsNullOrWhiteSpace(processName))
        {
            _logger.Debug?.Write($"TryGetFromFocus ::: Validation result: {resultCode}, processName = {processName} - EMPTY process name, ignore node");
            return false;
        }
        _logger.Debug?.Write($"TryGetFromFocus ::: Validation result: {resultCode}, processName = {processName}");


        perfLogger.StepStart("GetApplicationNode");
        IUiNodeX? applicationNode = null;
        // Browsers are resolved to their browser node. If none is found, the code is downgraded to
        // ElementNotPicked and the top parent is used instead.
        if (SelectorService.IsBrowserExe(processName))
        {
            applicationNode = _driverService.GetBrowserNode(node);
            if (applicationNode is null)
            {
                resultCode = SelectionResultCode.ElementNotPicked;
            }
        }

        applicationNode ??= _driverService.GetTopParent(node);
        perfLogger.StepEnd("GetApplicationNode");

        // Reporting the attended window itself would expose the filter window as the focused
        // element, so the application node is reported in its place.
        if (ReferenceEquals(node, parentWindowFilter))
        {
            //prevent output of active attended window
            node = applicationNode;
        }

        // Ignored applications fail the focus path, which lets TryGetFocusedNode fall back to the
        // trigger result.
        if (_applicationFilterService.IsSelectionIgnoredApplication(applicationNode, processName))
        {
            _logger.Debug?.Write($"TryGetFromFocus ::: {processName} is ignored.");
            return false;
        }

        var windowHandle = _driverService.GetAttribute<int>(applicationNode, UiNodeAttribute.WindowHandle);
        fnResult = new FocusedNodeResult
        {
            Node = node,
            ProcessName = processName,
            ResultCode = resultCode,
            ApplicationNode = applicationNode,
            WindowHandle = new IntPtr(windowHandle)
        };

        return true;
    }

    private bool TryFromFocus(IUiNodeX? parentWindowFilter, out IFromFocusResult? result)
    {
        result = null;

        try
        {
            result = parentWindowFilter is null
                ? _driverService.FromFocus()
                : _driverService.FromFocus(parentWindowFilter);

            // Any exception from the driver is traced and treated as not found, the same as a
            // result without a node.
            return result?.Node is not null;
        }
        catch (Exception e)
        {
            e.Trace(TraceEventType.Error);
            return false;
        }
    }

    private async Task<SingleInputType> GetSingleInputTypeAsync(IUiNodeX appNode, IUiNodeX focusedNode, bool checkMultiline, string processName, string? url, CancellationToken token)
    {
        // The server config lists known single-input apps, keyed by process name, and websites,
        // keyed by URL wildcard. A listed match takes precedence over the heuristics.
        var serverConfig = await _serverConfigService.GetAsync<SingleInputAppsConfig>(ServerConfigurationKey.SingleInputAppsConfig, token);
        var isUrlWebsite = !string.IsNullOrWhiteSpace(url);

        var selectorPrefix = isUrlWebsite
            ? $"<html app='{processName}' title='{{0}}' />"
            : "";

        var appList = isUrlWebsite
            ? serverConfig?.Websites?.Where(x => url.IsWildcardMatch(x.Key)).SelectMany(x => x.Value).ToList()
            : serverConfig?.Apps?.TryGetValue(processName, out var apps) == true
                ? apps
                : null;

        if (appList is { Count: > 0 })
        {
            var appTitle = _driverService.GetAttribute<string>(appNode, UiNodeAttribute.Title);
            if (appTitle is not null)
            {
                var appData = MatchSingleInputAppData(appList, focusedNode, string.Format(selectorPrefix, appTitle), appTitle);
                if (appData is not null)
                {
                    // A listed app that allows plain text is a text input; any other listed app is
                    // treated as a table target.
                    return appData.AllowPlainText
                        ? SingleInputType.Text
                        : SingleInputType.Table;
                }
            }
        }

        // Both fallbacks also require at least half of the element to be visible on screen.
        if (isUrlWebsite)
        {
            return await TryIsWebTextBoxAsync(focusedNode, checkMultiline) && IsVisible(focusedNode)
                ? SingleInputType.Text
                : SingleInputType.None;
        }

        return await IsGenericTextBoxAsync(focusedNode, checkMultiline) && IsVisible(focusedNode)
            ? SingleInputType.Text
            : SingleInputType.None;
    }

    private SingleInputAppData? MatchSingleInputAppData(IReadOnlyCollection<SingleInputAppData> apps, IUiNodeX node, string selectorPrefix, string title)
    {
        // The first entry wins, so list order matters. An entry matches when its title pattern
        // matches the window title and its selector is blank or matches the node with the prefix
        // applied.
        return apps.FirstOrDefault(x => title.IsWildcardMatch(x.Title) && (x.Selector.IsNullOrWhiteSpace() || _driverService.MatchesSelector(node, selectorPrefix + x.Selector)));
    }

    private async Task<bool> TryIsWebTextBoxAsync(IUiNodeX node, bool checkMultiline)
    {
        try
        {
            var inputInfo = await _jsRunnerService.GetFocusedInputInfo(node);
            // Text areas and content-editable elements always count. A plain input counts only
            // when the multiline requirement is off, which happens only for Excel.
            return inputInfo.Type is WebEditableElementType.TextArea or WebEditableElementType.ContentEditable
                   || (!checkMultiline && inputInfo.Type == WebEditableElementType.Input);
        }
        catch
        {
            // Any script failure, such as a page that cannot be queried, is treated as not a text
            // box.
            return false;
        }
    }

    private async Task<bool> IsGenericTextBoxAsync(IUiNodeX node, bool checkMultiline)
    {
        // Only elements whose role is Document are considered at all.
        if (await _roleService.GetElementTypeAsync(node) != UIElementType.Document)
        {
            return false;
        }

        if (!checkMultiline)
        {
            return true;
        }

        var windowStyle = _driverService.GetAttribute<long>(node, UiNodeAttribute.WindowStyle);
        // A set bit in this style mask is enough to accept the element without measuring it.
        if ((windowStyle & 0x00200000) != 0)
        {
            return true;
        }

        // [+] improved text box checking (by basic geometry checks)
        var boundingRect = _driverService.GetPosition(node, includeImageRect: false, normalized: true);
        if (boundingRect is null || boundingRect.Value.IsEmpty)
        {
            return false;
        }

        var scaleFactor = _driverService.GetAttribute<float>(node, UiNodeAttribute.ScaleFactor);
        // The height is reduced by 8 and divided by the display scale before it is compared. For
        // example, a height of 60 at scale 1.5 gives 34.7, which is multiline. A height of 28 at
        // scale 1 gives exactly 20, which is not, because the comparison is strict.
        var normalizedElementHeight = (boundingRect.Value.Height - 8) / scaleFactor;
        if (normalizedElementHeight > DefaultMultilineTextboxLineHeightThreshold)
        {
            return true;
        }

        return false;
    }

    private IUiNodeX? TryGetExcelMainWindow(IUiNodeX applicationNode)
    {
        var hwnd = _driverService.GetAttribute<int>(applicationNode, UiNodeAttribute.WindowHandle);
        // The Excel window found by focus is mapped to its Win32 parent. A zero or disabled parent
        // yields null, and the caller keeps the original node.
        var hwndMainWindow = _win32Service.GetParent((IntPtr)hwnd);
        if (hwndMainWindow != IntPtr.Zero && _win32Service.IsEnabled(hwndMainWindow))
        {
            return _driverService.GetFromWindowHandle((int)hwndMainWindow);
        }

        return null;
    }

    private bool IsVisible(IUiNodeX node)
    {
        var boundingRect = _driverService.GetPosition(node, includeImageRect: false, normalized: true);
        if (boundingRect is null || boundingRect.Value.IsEmpty)
        {
            return false;
        }

        var win32VisibleBounds = _attachNodeService.GetVisibleBounds(node, AttachNodeMode.Element);
        // This compares the visible area with the full bounding area. For example, 2000 visible
        // out of 100x40 = 4000 gives 0.5, which meets the 50 percent threshold.
        var visiblePercentage = win32VisibleBounds.Area() / (double)boundingRect.Value.Area();

        const int visiblePercentageThreshold = 50;
        return visiblePercentage >= visiblePercentageThreshold / 100.0;
    }
}
