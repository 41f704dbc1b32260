/*
 * Supplies a paged, searchable list of browser tabs to a designer dropdown, loading them from the
 * browser tabs service and caching them between calls. A reload happens when nothing is cached or
 * on a default request (skip 0 and blank search), while later pages and searches filter the cached
 * list. In the coded design environment, the first call seeds the cache with ExtraTab alone
 * instead of querying the service. ExtraTab is kept in the list, FindSelection and GetTabFromId
 * look up cached tabs by id, and NoBrowserTabsLoaded fires when a default load finds none.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Activities.DesignViewModels;
using System.Activities.ViewModels.Interfaces;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.DataSources
{
    internal class TabsDynamicDataSource : IDynamicDataSourceBuilder
    {
        private readonly IBrowserTabsService _browserTabsService;
        private readonly IPlatformInfo _platformInfo;
        private readonly IDataSourceConfigured<BrowserTabInfo> _configuredDataSource;
        private List<BrowserTabInfo> _allTabs;
        /// <summary>
        /// Cleared after the first GetDynamicDataSourceAsync call, so the ExtraTab-only seeding in
        /// coded mode happens once.
        /// </summary>
        private bool _isFirstLoad = true;

        public event EventHandler NoBrowserTabsLoaded;

        public TabsDynamicDataSource(IBrowserTabsService browserTabsService, IPlatformInfo platformInfo)
        {
            _browserTabsService = browserTabsService;
            _platformInfo = platformInfo;

            _configuredDataSource = DataSourceBuilder<BrowserTabInfo>.WithId(i => i.Id).WithLabel(i => i.Title).WithDescription(i => i.Domain);
        }


        public BrowserTabInfo ExtraTab { get; set; }

        public bool SupportsFeature(string feature)
        {
            return feature == "FindFeature";
        }

        public IDataSourceConfig GetCurrentConfig()
        {
            return _configuredDataSource.GetCurrentConfig();
        }

        public async ValueTask<IDataSource> GetDynamicDataSourceAsync(string searchText, int limit, int skip, CancellationToken ct = default)
        {
            // Example: skip 0 with a null or blank search refreshes from the service, while skip
            // 20 or the search "mail" reuses the cache if one exists.
            var isDefaultLoad = skip == 0 && string.IsNullOrWhiteSpace(searchText);

            var shouldLoadTabs = _allTabs is null || isDefaultLoad;
            if (_platformInfo.DesignEnvironment == DesignEnvironment.Coded && _isFirstLoad && ExtraTab != null)
            {
                _allTabs = new() { ExtraTab };
                shouldLoadTabs = false;
            }

            if (shouldLoadTabs)
            {
                var browserTabs = await _browserTabsService.GetTabsAsync();
                _allTabs = browserTabs.ToList();
            }

            _allTabs ??= new();

            _isFirstLoad = false;

            if (_allTabs.Count == 0 && isDefaultLoad)
            {
                NoBrowserTabsLoaded?.Invoke(this, EventArgs.Empty);
            }

            // just in case our extra tab is not in the list (should have been but it's extra precaution), we will add it
            if (ExtraTab is not null && !_allTabs.Any(tab => tab.Id == ExtraTab.Id))
            {
                // When no tab has ExtraTab's id but one has the same title (case-insensitive),
                // ExtraTab is repointed to that tab instead of being added, so no duplicate
                // appears.
                var existingTab = _allTabs.FirstOrDefault(tab => tab.Title.Equals(ExtraTab.Title, StringComparison.InvariantCultureIgnoreCase));
                if (existingTab is null)
                {
                    _allTabs.Add(ExtraTab);
                }
                else
                {
                    ExtraTab = existingTab;
                }
            }

            searchText ??= string.Empty;

            // A tab matches when its title, or its domain if present, contains the search text
            // ignoring case, and an empty search matches every tab. Example: 30 matches with skip
            // 20 and limit 10 give matches 21 to 30.
            var filteredTabs = _allTabs
                .Where(b => b.Title.Contains(searchText, StringComparison.OrdinalIgnoreCase) ||
                            (b.Domain?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false))
                .Skip(skip)
                .Take(limit).ToList();

            return _configuredDataSource.WithData(filteredTabs).Build();
        }

        private static IReadOnlyList<BrowserTabInfo> s_EmptyBrowserTabsList = Enumerable.Empty<BrowserTabInfo>().AsReadOnlyList();
        
        /// <summary>
        /// Only the first value is used; the result is null when values is null or empty, or no
        /// tabs are cached yet.
        /// </summary>
        public ValueTask<object> FindSelection(string[] values)
        {
            var firstValue = values?.FirstOrDefault();
            return new ValueTask<object>(_allTabs?.FirstOrDefault(st => st.Id == firstValue));
        }

        public ValueTask<IDataSource> GetDynamicDataSourceAsync(string searchText, int limit, CancellationToken ct = default)
        {
            throw new NotSupportedException();
        }

        public BrowserTabInfo GetTabFromId(string id)
        {
            return _allTabs?.FirstOrDefault(st => st.Id == id);
        }

        public string GetSelectorForTab(BrowserTabInfo tabInfo)
        {
            // The title is XML-escaped so quotes or ampersands keep the attribute well formed.
            return "<html app='chrome.exe' title='" + System.Security.SecurityElement.Escape(tabInfo.Title) + "' />";
        }
    }
}
