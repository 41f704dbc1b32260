/*
 * Lists the open browser tabs for the designer and brings a chosen tab into view. GetTabsAsync is
 * served from a cache whose loader, GetTabsInternalAsync, fetches the tab nodes. It then reads
 * each tab's title, URL, window id, active flag and index as parallel arrays and joins them by
 * position. The tabs are filtered and sorted so that active tabs in the focused window come first,
 * then mapped to BrowserTabInfo with each URL reduced to its host. The focused tab's title and
 * window id are kept in static fields shared by every instance, and once set nothing in this class
 * clears them.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.API;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

internal class BrowserTabsService : IBrowserTabsService
{
    /// <summary>
    /// Tabs whose title is exactly this text are dropped from every list that is returned.
    /// </summary>
    private const string ExtensionWindowTitle = "UiPath Web Automation";
    
    // Switching to tab recently opened with script, sometimes GetFocusedTabAsync would return the tab being switched to, this prevents that
    private static string s_swTabTitle;
    // Id of window of active tab.
    private static string s_windowId;
    
    private readonly IDriverAsyncBrowserService _driverAsyncBrowserService;
    private readonly IPlatformInfo _platformInfo;
    private readonly IDriverAsyncService _driverAsyncService;
    private readonly IUIAutomationClient _uiAutomationClient;
    
    private readonly ITaggedLogger _taggedLogger;
    
    private readonly CacheWithExpiration<BrowserTabInfo[]> _browserTabsCache;

    public BrowserTabsService(
        IDriverAsyncService driverAsyncService,
        IDriverAsyncBrowserService driverAsyncBrowserService,
        IPlatformInfo platformInfo,
        IUIAutomationClient uiAutomationClient,
        ITaggedLoggerFactory loggerFactory)
    {
        _driverAsyncService = driverAsyncService;
        _driverAsyncBrowserService = driverAsyncBrowserService;
        _platformInfo = platformInfo;
        _uiAutomationClient = uiAutomationClient;
        
        _taggedLogger = loggerFactory.Create<BrowserTabsService>();

        // GetTabsInternalAsync is passed as the cache's loader, along with 500 as its expiration
        // setting and a cache name used in log output.
        _browserTabsCache = new CacheWithExpiration<BrowserTabInfo[]>(GetTabsInternalAsync, 500, "BrowserTabInfoCache", _taggedLogger);
    }

    /// <summary>
    /// Delegates to the cache; GetTabsInternalAsync does the actual driver work when the cache
    /// loads.
    /// </summary>
    public Task<BrowserTabInfo[]> GetTabsAsync()
    {
        return _browserTabsCache.GetAsync();
    }

    /// <summary>
    /// Outside a browser platform, and only when a UI automation client is present, the tab is
    /// serialized and brought into view through that client; otherwise the driver service brings
    /// the node into view directly.
    /// </summary>
    public Task ActivateTabAsync(IUiNodeX browserTab)
    {
        if (!_platformInfo.IsBrowser && _uiAutomationClient != null)
        {
            return _uiAutomationClient.BringIntoViewAsync(new BringIntoViewRequest
            {
                SerializedNodeData = _driverAsyncService.SerializeNode(browserTab),
            });
        }
        
        return _driverAsyncService.BringIntoViewAsync(browserTab);
    }

    protected virtual async Task<BrowserTabInfo[]> GetTabsInternalAsync(CancellationToken cancellationToken = default)
    {
        // Disposed when the method returns, so the scope covers every driver call below, including
        // the focused-tab lookup.
        using var connectionScope = new KeepAliveConnectionScope();
        
        var logger = _taggedLogger.GetPerformanceLogger();

        logger.StepStart("GetTabsAsync");

        var nodes = await _driverAsyncBrowserService.GetTabsAsync();

        logger.StepEnd("GetTabsAsync");

        // With no tabs, the attribute queries are skipped and an empty array is returned.
        if (nodes.Length == 0)
        {
            logger.Warning?.Write($"RefreshTabsCommand::Found 0 nodes.");
            return [];
        }

        logger.Verbose?.Write($"Found {nodes.Length} tabs");

        var titles = await GetAsync<string>(nodes, UiNodeAttribute.Title, logger);

        // Titles must match the nodes one to one because filtering depends on them. The other
        // attribute arrays are not checked and are read with ElementAtOrDefault, so a short array
        // gives null at the missing positions, and a null URL then gives a null domain.
        if (titles.Length != nodes.Length)
        {
            logger.Error?.Write("Unable to get titles for nodes");
            return [];
        }

        var urls = await GetAsync<string>(nodes, UiNodeAttribute.Url, logger);

        var windowIds = await GetAsync<string>(nodes, UiNodeAttribute.BrowserWindowId, logger);

        var isActiveFlags = await GetAsync<string>(nodes, UiNodeAttribute.IsTabActiveInWindow, logger);

        // Indexes arrive as strings and are converted by ParseIndex.
        var indexesInWindow = await GetAsync<string>(nodes, UiNodeAttribute.BrowserTabIndexInWindow, logger);
        
        // Switching to tab recently opened with script, sometimes GetFocusedTabAsync would return the tab being switched to, this prevents that
        var (swTabTitle, windowId) = await GetFocusedTabTitle();
        
        // windowId is compared with each tab's window id to set IsInActiveWindow; when no tab is
        // focused it is empty, so only tabs that report an empty window id count as being in the
        // active window.
        logger.Debug?.Write("Active windowId " + windowId);

        // A tab counts as active only when its flag is exactly "true". The filter removes the
        // extension window and any tab whose title equals the focused title; when that title is
        // empty, tabs with empty titles are dropped too. OrderBy is stable: tabs sort by priority
        // value, then by the higher index first. Example: A (active, active window, index 0), B
        // (inactive, active window, index 2), C (inactive, active window, index 1) and D (active,
        // other window, index 0) come out as A, D, B, C.
        return nodes.Select((node, i) => new Tab
                {
                    Node = node,
                    SerializedNode = _driverAsyncService.SerializeNode(node),
                    Title = titles.ElementAtOrDefault(i),
                    Url = urls.ElementAtOrDefault(i),
                    IsActiveTab = isActiveFlags.ElementAtOrDefault(i) == "true",
                    IsInActiveWindow = windowIds.ElementAtOrDefault(i) == windowId,
                    IndexInWindow = ParseIndex(indexesInWindow, i),
                })
                .Where(tab => tab.Title != ExtensionWindowTitle && tab.Title != swTabTitle)
                .ToArray() // materialize to avoid multiple enumeration warning
                .OrderBy(t => (int)t.GetPriority())
                .ThenByDescending(t => t.IndexInWindow)
                .ToArray()
                .Select(t => new BrowserTabInfo(
                        t.Title, 
                        GetDomain(t.Url),
                        t.Node,
                        t.SerializedNode))
                .ToArray();
    }

    /// <summary>
    /// Missing, blank or non-integer entries become int.MaxValue, which puts those tabs first
    /// within their priority group because the index is sorted in descending order; for example "3"
    /// gives 3 and "x" gives int.MaxValue.
    /// </summary>
    private static int ParseIndex(string[] indexesInWindow, int i)
    {
        var indexStr = indexesInWindow.ElementAtOrDefault(i);
                     
        return string.IsNullOrWhiteSpace(indexStr) || !int.TryParse(indexStr, out var index)
                           ? int.MaxValue
                           : index
            ;
    }

    /// <summary>
    /// Wraps one attribute query in a performance step named after the attribute, such as "Get
    /// Url"; the logger may be null, in which case only the query runs.
    /// </summary>
    private async Task<T[]> GetAsync<T>(IUiNodeX[] nodes, UiNodeAttribute attribute, IPerformanceLogger logger)
    {
        var stepName = $"Get {attribute.ToString()}";

        logger?.StepStart(stepName);

        var items = await _driverAsyncBrowserService.GetTabsAttributeAsync<T>(nodes, attribute);

        logger?.StepEnd(stepName);

        return items;
    }

    /// <summary>
    /// An absolute URL yields only its host name; a relative, malformed or null URL yields null.
    /// </summary>
    private string GetDomain(string url)
    {
        if (Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
        {
            return uri.Host;
        }

        return null;
    }

    /// <summary>
    /// The first call queries the focused tab and stores its window id and, on a browser platform,
    /// its title; with no focused tab both become empty strings. Because an empty string is not
    /// null, every later call returns the stored pair without querying again.
    /// </summary>
    private async Task<(string Title, string WindowId)> GetFocusedTabTitle()
    {
        // Switching to tab recently, sometimes GetFocusedTabAsync would return the tab being switched to
        // this prevents that by keeping the title of last active tab.
        if (s_swTabTitle is not null)
        {
            return (s_swTabTitle, s_windowId);
        }

        var focusedTab = await _driverAsyncBrowserService.GetFocusedTabAsync();
      
        if(focusedTab  is not null)
        {
            s_windowId = await _driverAsyncService.GetAttributeAsync<string>(focusedTab, UiNodeAttribute.BrowserWindowId);
            s_swTabTitle = _platformInfo.IsBrowser
                       ? await _driverAsyncService.GetAttributeAsync<string>(focusedTab, UiNodeAttribute.Title)
                       : string.Empty // browser service does not support tab titles -> it would be unnecessarily fetched
                ;

        }
        else
        {
            s_windowId = string.Empty;
            s_swTabTitle = string.Empty;
        }

        return (s_swTabTitle,s_windowId);
    }

    /// <summary>
    /// Tabs are sorted by the integer value of these members, so their declaration order is the
    /// display order, and reordering them changes the result of GetTabsInternalAsync.
    /// </summary>
    private enum TabPriority
    {
        ActiveTabInActiveWindow,
        ActiveTabs,
        OtherTabsInActiveWindows,
        OtherTabs,
    }

    /// <summary>
    /// Intermediate row that joins one node with its attributes before sorting; only Title, Url,
    /// Node and SerializedNode reach BrowserTabInfo.
    /// </summary>
    private class Tab
    {
        public IUiNodeX Node { get; init; }
        
        public string SerializedNode { get; init; }

        public string Title { get; init; }
        
        public string Url { get; init; }
        
        public bool IsActiveTab { get; init; }
        
        public bool IsInActiveWindow { get; init; }
        
        public int IndexInWindow { get; init; }

        /// <summary>
        /// The active flag is checked first and window membership second, giving four ranks from an
        /// active tab in the active window down to other tabs elsewhere.
        /// </summary>
        public TabPriority GetPriority()
        {
            return IsActiveTab
                ? IsInActiveWindow
                    ? TabPriority.ActiveTabInActiveWindow
                    : TabPriority.ActiveTabs
                : IsInActiveWindow
                    ? TabPriority.OtherTabsInActiveWindows
                    : TabPriority.OtherTabs
                ;
        }

        /// <summary>
        /// Diagnostic text such as "ActiveTabs/2 - Title: ..." that combines the rank, the index
        /// and the flags.
        /// </summary>
        public override string ToString()
        {
            return $"{GetPriority().ToString()}/{IndexInWindow} - {nameof(Title)}: {Title}, {nameof(IsInActiveWindow)}: {IsInActiveWindow}, {nameof(IsActiveTab)}: {IsActiveTab}";
        }
    }
}
