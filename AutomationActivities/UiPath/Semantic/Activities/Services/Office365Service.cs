/*
 * Reads the text of an open mail's reading pane and classifies URLs and processes as Office web
 * sheets or Outlook mail. Each public call loads mail viewer definitions from server
 * configuration, falling back to an empty set when none are configured. For reading panes, every
 * definition whose App string appears in the browser URL or in the application name is tried in
 * order, and its reading pane selectors are searched under the indicated node. Text comes from the
 * driver's visible inner text when the web setting allows it, and otherwise from the get-text
 * activity action. In a browser, if no selector matched any node, a not-found telemetry event is
 * sent without being awaited.
 */
using System.Diagnostics;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.Shared.Recorder.Design.Services.Contracts;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services;

internal class Office365Service : IOffice365Service
{
    /// <summary>
    /// A URL counts as an Office sheet only if its authority ends with this suffix, compared
    /// case-insensitively.
    /// </summary>
    private const string SharepointDomainSuffix = ".sharepoint.com";
    private const string ExcelPath = "/:x:/";
    private readonly IServerConfigurationService _serverConfigurationService;
    private readonly IDriverService _driverService;
    private readonly IProcessService _processService;
    private readonly IActivityActionService _activityActionService;
    private readonly IConfigService _configService;
    private readonly ISemanticTelemetryService _telemetryService;

    public Office365Service(
        IServerConfigurationService serverConfigurationService,
        IDriverService driverService,
        IProcessService processService,
        IActivityActionService activityActionService,
        IConfigService configService,
        ISemanticTelemetryService telemetryService)
    {
        _serverConfigurationService = serverConfigurationService;
        _driverService = driverService;
        _processService = processService;
        _activityActionService = activityActionService;
        _configService = configService;
        _telemetryService = telemetryService;
    }

    public async Task<string?> GetReadingPaneAsync(IIndicatedData data, CancellationToken token)
    {
        // Returns an empty string when no definition matches, and null when matching definitions
        // yield no text.
        var definitions = await GetDefinitionsAsync(token);
        return await GetReadingPaneInternalAsync(data, definitions, token);
    }

    public bool IsOfficeSheets(string? url)
    {
        // Blank URLs and hosts outside SharePoint are rejected before the path check.
        if (string.IsNullOrWhiteSpace(url) || !IsOfficeDomain(url))
            return false;

        return url.Contains(ExcelPath);
    }

    public async Task<bool> IsOutlookMailAsync(IUiNodeX node, string processName, string? url, CancellationToken token)
    {
        var definitions = await GetDefinitionsAsync(token);
        // True when any definition matches; IsOutlookMail holds the rule that the URL takes
        // precedence over the process name.
        return definitions.Definitions.Any(d => IsOutlookMail(d, processName, url));
    }

    private async Task<string?> GetReadingPaneInternalAsync(IIndicatedData data, MailViewerDefinitions definitions, CancellationToken token)
    {
        if (data == null)
            throw new ArgumentNullException(nameof(data));

        // Starts empty so that a caller with no matching definition gets an empty string; a
        // matching definition that finds no text sets this to null, and the loop moves on to later
        // definitions.
        var result = string.Empty;
        var isBrowser = data.BrowserType != NBrowserType.None;

        foreach (var definition in definitions.Definitions)
        {
            // Browsers are matched on the URL and desktop apps on the application name, both by
            // case-sensitive substring.
            if ((isBrowser ? data.Url : data.Application).Contains(definition.App))
            {
                result = await GetReadingPaneText(data, definition, token);
                if (!result.IsNullOrEmpty())
                    break;
            }
        }

        if (!isBrowser)
            result = result?.Replace("￼", string.Empty);

        return result;
    }

    private async Task<MailViewerDefinitions> GetDefinitionsAsync(CancellationToken token)
    {
        var definitions = await _serverConfigurationService.GetAsync<MailViewerDefinitions>(ServerConfigurationKey.MailViewers, token);
        // A missing configuration becomes an empty definition set, so callers see no matches
        // instead of null.
        return definitions ?? new MailViewerDefinitions();
    }

    private async Task<string?> GetReadingPaneText(IIndicatedData data, MailViewerDefinition definition, CancellationToken token)
    {
        var isBrowser = data.BrowserType != NBrowserType.None;

        var nodeFound = false;

        // Selectors are tried in order, and the first visible node that yields non-null text wins.
        foreach (var selector in definition.ReadingPaneSelectors)
        {
            var node = GetDescendantNode(data.Node, selector.Selector);
            if (node == null)
            {
                continue;
            }

            // Set before the visibility check, so a node that exists but is hidden still counts as
            // found and suppresses the telemetry below.
            nodeFound = true;

            // In some mail client we have multiple readingpanes which might be hidden
            if (selector.EnsureVisibility && !IsVisible(node))
            {
                continue;
            }

            // This inner-text route is for browsers only and is gated by the EnableWebInnerText
            // setting; desktop nodes always go to the get-text action.
            string? result = isBrowser && _configService.Get().Settings.EnableWebInnerText
                ? _driverService.GetAttribute<string>(node, UiNodeAttribute.HtmlVisibleInnerText)
                : null;

            if (result == null)
            {
                // Fallback that uses the Auto method for browsers and Native for desktop, with a
                // 30000 ms timeout; a null response leaves the result null, and the next selector
                // is tried.
                result = (await _activityActionService.GetTextAsync(new GetTextData
                    {
                        BrowserType = data.BrowserType, 
                        NodeX = node, 
                        Method = isBrowser ? GetTextMethod.Auto : GetTextMethod.Native, 
                        Timeout = 30000
                    }, token))
                    ?.Text;
            }

            if (result != null)
            {
                return result;
            }
        }

        // Sent only when no selector matched any node in a browser; hidden nodes and nodes without
        // text do not trigger it.
        if (isBrowser && !nodeFound)
        {
            // Fire-and-forget, so the lookup does not wait on telemetry.
            _telemetryService.SendTelemetryAsync(new OutlookMailNodeNotFoundEvent
                {
                    Name = definition.Name,
                    AppDomain = definition.App,
                    Version = GetVersion(data)
                }, 
                eventName: "OutlookMailNode.NotFound").DoNotAwait();
        }

        return null;
    }

    private string? GetVersion(IIndicatedData? data)
    {
        var node = data?.Node;
        // Null when there is no node, when a URL is present or when the driver reports the node as
        // invalid.
        if (node == null || data.Url != null || !_driverService.IsValid(node))
        {
            return null;
        }

        var processId = _driverService.GetAttribute<int>(node, UiNodeAttribute.ProcessId);
        // The version is read from the process that owns the node, found by its process id; null
        // if it can't be read.
        if (!_processService.TryGetProcessVersion(processId, out var productVersion))
        {
            return null;
        }

        return productVersion;
    }

    private bool IsVisible(IUiNodeX node)
    {
        var visibility = _driverService.GetVisibility(node);
        // A partially visible pane counts as visible.
        return visibility == NodeVisibility.Visible || visibility == NodeVisibility.Partial;
    }

    private bool IsOfficeDomain(string url)
    {
        try
        {
            // The Uri constructor throws on relative or malformed input; such URLs are traced and
            // treated as not Office.
            var uri = new Uri(url);
            return uri.Authority.EndsWith(SharepointDomainSuffix, StringComparison.OrdinalIgnoreCase);
        }
        catch (Exception e)
        {
            e.Trace(TraceEventType.Error);
            return false;
        }
    }

    private bool IsOutlookMail(MailViewerDefinition definition, string? processName, string? url)
    {
        // A URL that points at the definition's mail settings page is never treated as mail, even
        // if it also contains the App string.
        if (definition.MailSettingsPath != null && !url.IsNullOrEmpty() && url.Contains(definition.MailSettingsPath))
        {
            return false;
        }

        // The URL takes precedence; the process name is used only when the URL is null, not when
        // it is empty.
        var urlOrProcessName = url ?? processName;
        if (urlOrProcessName == null)
        {
            return false;
        }

        return urlOrProcessName.Contains(definition.App);
    }

    private IUiNodeX? GetDescendantNode(IUiNodeX parent, string selector, int timeout = 0)
    {
        // Wraps the driver's first-descendant search; a null result makes GetReadingPaneText skip
        // to the next selector.
        return _driverService.FindFirstDescendant(parent, selector, timeout);
    }
}
