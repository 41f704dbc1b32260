/*
 * Drives the remote file or folder picker: it loads root locations from the provider service,
 * tracks navigation through breadcrumb and current-item collections, and raises Completed when the
 * user opens a selection or cancels. Each navigation method cancels the shared token source,
 * replaces it, and calls GetCurrentLocationItems, which requests one page of 200 items and appends
 * it. A first-page fetch resets NextPageToken to null beforehand; load-more keeps it. Assigning
 * CurrentLocation decides whether Open is enabled, and Loaded must be called before filter
 * changes, paging or GetSelectedFile take effect.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using UiPath.Shared.Activities.Design.Extensions;
using UiPath.Shared.Activities.Design.ViewModels;
using UiPath.Shared.Activities.Design.Controls.RemoteResourceBrowser.Models;
using UiPath.Shared.Activities.Design.Controls.RemoteResourceBrowser.Services.Interfaces;
using UiPath.Shared.Activities.Design.Controls.RemoteResourceBrowser.Models.Helpers;
using System.Linq;

namespace UiPath.Shared.Activities.Design.Controls.RemoteResourceBrowser.ViewModels
{
    public class RemoteResourceBrowserViewModel : BaseViewModel, Interfaces.IRemoteResourceBrowserViewModel
    {
        // Services
        private readonly IRemoteResourceProviderService _remoteResourceProviderService;

        // RemoteLocation fields
        private RemoteLocation _selectedRootLocation;
        private RemoteLocation _selectedFile;
        private RemoteLocation _selectedCrumb;
        private RemoteLocation _currentLocation;

        // File extension filter value
        private Filter _selectedFilter;
        
        // Used to cancel currently running GetCurrentLocationItems 
        private CancellationTokenSource _rootSelectionTokenSource;

        // LoadingControl state flags
        private bool _isLoaded;
        /// <summary>
        /// The overlay can stay visible after the spinner stops, so the no-results or error text
        /// remains on screen.
        /// </summary>
        private bool _showMessageOverlay;
        private bool _isSpinnerLoading;

        /// <summary>
        /// OpenFile and GetSelectedFile both do nothing while this is false.
        /// </summary>
        private bool _isOpenEnabled;

        // Text to display on overlay
        private string _overlayMessage;

        // UI strings
        private readonly bool _isFolderModeEnabled;
        private readonly string _loadingMessage;
        private readonly string _noResultsFoundMessage;

        /// <summary>
        /// Folder mode starts with no filters, so SelectedFilter stays null and a null filter is
        /// sent to the provider. File mode builds the list from the filter string, or falls back to
        /// a single All files (*.*) entry.
        /// </summary>
        public RemoteResourceBrowserViewModel(IRemoteResourceProviderService remoteResourceProviderService, bool isfolderModeEnabled = false, LoadingOverlayMessage loadingOverlayMessage = null, string filter = null)
        {
            // Services
            _remoteResourceProviderService = remoteResourceProviderService;

            // A null message object, or a null string inside one, falls back to these built-in
            // texts.
            _loadingMessage = loadingOverlayMessage?.Loading ?? "Loading ...";
            _noResultsFoundMessage = loadingOverlayMessage?.NoResultsFound ?? "No results found.";

            RootLocations = new ObservableCollection<RemoteLocation>();
            BreadcrumbItems = new ObservableCollection<RemoteLocation>();
            CurrentLocationItems = new ObservableCollection<RemoteLocation>();

            _isFolderModeEnabled = isfolderModeEnabled;

            if (_isFolderModeEnabled)
            {
                FilterEntries = new ObservableCollection<Filter>();
            }
            else
            {
                // Standard browse for file from Activity Studio

                var allFilters = filter != null ? FilterHelper.GetFiltersList(filter) : new List<Filter> { new Filter("All files", "*.*") };
                var filtersCollection = new ObservableCollection<Filter>(allFilters);
                
                FilterEntries = filtersCollection;
            }

            OpenCommand = new Command(OpenFile);
            CancelCommand = new Command(Cancel);

            // Created here so the first navigation call has a source to cancel.
            _rootSelectionTokenSource = new CancellationTokenSource();

            // Root loading through InitializeRootLocations is handed to the current dispatcher at
            // Normal priority.
            Dispatcher.CurrentDispatcher.RunTaskSynchronouslyWithoutBlocking(async () => await InitializeRootLocations().ConfigureAwait(false), DispatcherPriority.Normal);
        }

        /// <summary>
        /// Raised from Complete: with false by Cancel, and with true by OpenFile only when Open is
        /// enabled.
        /// </summary>
        public event EventHandler<CompletedEventArgs> Completed;

        public ObservableCollection<RemoteLocation> RootLocations { get; }
        public ObservableCollection<RemoteLocation> BreadcrumbItems { get; }
        public ObservableCollection<RemoteLocation> CurrentLocationItems { get; }

        public ObservableCollection<Filter> FilterEntries { get; }

        public RemoteLocation SelectedRootLocation
        {
            get => _selectedRootLocation;
            set => this.SetIfChanged(ref _selectedRootLocation, value);
        }

        public RemoteLocation SelectedFile
        {
            get => _selectedFile;
            set => this.SetIfChanged(ref _selectedFile, value);
        }

        public RemoteLocation SelectedCrumb
        {
            get => _selectedCrumb;
            set => this.SetIfChanged(ref _selectedCrumb, value);
        }

        public RemoteLocation CurrentLocation
        {
            get => _currentLocation;
            set
            {
                // OnCurrentLocationChanged runs only when SetIfChanged reports a change, so
                // reassigning the same item does not re-check Open.
                if (this.SetIfChanged(ref _currentLocation, value))
                {
                    OnCurrentLocationChanged();
                }
            }
        }
        
        public Filter SelectedFilter
        {
            get => _selectedFilter;
            set => this.SetIfChanged(ref _selectedFilter, value);
        }

        public bool IsOpenEnabled
        {
            get => _isOpenEnabled;
            set => this.SetIfChanged(ref _isOpenEnabled, value);
        }

        public bool IsSpinnerLoading
        {
            get => _isSpinnerLoading;
            set => this.SetIfChanged(ref _isSpinnerLoading, value);
        }

        public bool ShowMessageOverlay
        {
            get => _showMessageOverlay;
            set => this.SetIfChanged(ref _showMessageOverlay, value);
        }

        public string OverlayMessage
        {
            get => _overlayMessage;
            set => this.SetIfChanged(ref _overlayMessage, value);
        }

        /// <summary>
        /// Token for the next page of the current location. Null makes the next fetch start at the
        /// first page, and the view only loads more while it is non-null.
        /// </summary>
        public string NextPageToken { get; set; }

        public ICommand OpenCommand { get; }
        public ICommand CancelCommand { get; }

        /// <summary>
        /// A one-time flag; until it is called, filter changes and load-more do nothing and
        /// GetSelectedFile returns null.
        /// </summary>
        public void Loaded()
        {
            if (_isLoaded)
            {
                return;
            }

            _isLoaded = true;
        }

        public void Cancel()
        {
            Complete(result: false);
        }

        public async Task UpdateBreadcrumbItems()
        {
            try
            {
                // Cancelling first makes any in-flight fetch discard its page when it resumes, and
                // the fresh source's token is the one used below.
                _rootSelectionTokenSource.Cancel(); 
                _rootSelectionTokenSource = new CancellationTokenSource();

                // If the crumb is not in the list, IndexOf returns -1 and the loop visits every
                // crumb.
                var BreadcrumbItemsIndex = BreadcrumbItems.IndexOf(_selectedCrumb);
                
                // Remove everything after the selected crumb
                for (var breadCrumbIndex = BreadcrumbItems.Count - 1; breadCrumbIndex > BreadcrumbItemsIndex; breadCrumbIndex--)
                {
                    // Only crumbs with a parent are removed; entries whose HasParent is false are
                    // kept. Example: crumbs [Root, A, B, C] with A selected (index 1) removes C,
                    // then B, leaving [Root, A].
                    if (BreadcrumbItems[breadCrumbIndex].HasParent)
                    {
                        BreadcrumbItems.RemoveAt(breadCrumbIndex);
                    }
                }

                CurrentLocationItems.Clear();
                // Making the crumb current re-runs the Open check for it; in file mode, a folder
                // crumb disables Open.
                CurrentLocation = _selectedCrumb;

                var cancellationToken = _rootSelectionTokenSource.Token;
                // Reset so the crumb's contents are listed from the first page.
                NextPageToken = null;
                await GetCurrentLocationItems(_selectedCrumb, _selectedFilter?.Value, cancellationToken);
            }
            catch (OperationCanceledException) {}
        }

        /// <summary>
        /// Acts on a double-clicked item: folders are entered and pushed onto the breadcrumbs,
        /// while files are selected and opened.
        /// </summary>
        public async Task ExpandOrOpenSelectedLocation()
        {
            try
            {
                _rootSelectionTokenSource.Cancel();
                _rootSelectionTokenSource = new CancellationTokenSource();
                
                if (_currentLocation != null)
                {
                    if (_currentLocation.IsFolder)
                    {
                        var selectedFolder = _currentLocation;

                        CurrentLocationItems.Clear();
                        BreadcrumbItems.Add(selectedFolder);

                        // Making the folder the selected crumb keeps later crumb clicks, filter
                        // changes and load-more pointed at this folder.
                        SelectedCrumb = selectedFolder;

                        var cancellationToken = _rootSelectionTokenSource.Token;
                        NextPageToken = null;
                        await GetCurrentLocationItems(selectedFolder, _selectedFilter?.Value, cancellationToken);
                    }
                    else
                    {
                        SelectedFile = _currentLocation;
                        // Completes only if OnCurrentLocationChanged already enabled Open for this
                        // item; otherwise nothing happens.
                        OpenFile();
                    }
                }
            }
            catch (OperationCanceledException) {}
        }

        // Called when a `Start from` drive is selected
        public async Task OnSelectedRootItemChanged()
        {
            // Restarts navigation at the chosen root: the breadcrumbs become just that root, which
            // is also made current and the selected crumb, then its first page is fetched.
            try
            {
                _rootSelectionTokenSource.Cancel();
                _rootSelectionTokenSource = new CancellationTokenSource();

                BreadcrumbItems.Clear();
                CurrentLocationItems.Clear();

                BreadcrumbItems.Add(_selectedRootLocation);
                CurrentLocation = _selectedRootLocation;
                SelectedCrumb = _selectedRootLocation;

                var cancellationToken = _rootSelectionTokenSource.Token;
                NextPageToken = null;
                await GetCurrentLocationItems(_selectedRootLocation, _selectedFilter?.Value, cancellationToken);
            }
            catch (OperationCanceledException) {}
        }

        // Called when a different file type filter is selected, fetches visible entries based on the new filter
        public async Task OnFileFilterSelectionChanged()
        {
            try
            {
                // Until Loaded is called this does nothing. After that, it reloads the selected
                // crumb from the first page using the new filter value.
                if (_isLoaded)
                {
                    _rootSelectionTokenSource.Cancel();
                    _rootSelectionTokenSource = new CancellationTokenSource();

                    // NextPageToken is reset here, so the fetch starts from the first page with
                    // the new filter.
                    CurrentLocationItems.Clear();

                    var cancellationToken = _rootSelectionTokenSource.Token;
                    NextPageToken = null;
                    await GetCurrentLocationItems(_selectedCrumb, _selectedFilter?.Value, cancellationToken);
                }
            }
            catch (OperationCanceledException) {}
        }

        // Called when the file browser dialog exits successfully, to fetch the selection
        // It also sets the `Path` field to be used as the selected path
        public RemoteLocation GetSelectedFile()
        {
            // Returns null unless the view is loaded and Open is enabled. When enabled,
            // SelectedFile was set by OnCurrentLocationChanged.
            if (_isLoaded && _isOpenEnabled)
            {
                // Items with a parent get the breadcrumb display path in front of their name;
                // parentless items use their bare name.
                SelectedFile.Path = SelectedFile.HasParent ? BreadcrumbPathHelper.GetBreadcrumbsPathForDisplay(BreadcrumbItems) + SelectedFile.Name : SelectedFile.Name;
                return SelectedFile;
            }

            return null;
        }

        /// <summary>
        /// Fetches the next page into the existing list. NextPageToken is not reset here, so the
        /// fetch continues where the last page ended, and the running fetch is cancelled first.
        /// </summary>
        public async Task OnLoadMoreFiles()
        {
            try
            {
                if (_isLoaded)
                {
                    _rootSelectionTokenSource.Cancel();
                    _rootSelectionTokenSource = new CancellationTokenSource();

                    var cancellationToken = _rootSelectionTokenSource.Token;
                    await GetCurrentLocationItems(_selectedCrumb, _selectedFilter?.Value, cancellationToken);
                }
            }
            catch (OperationCanceledException) {}
        }

        #region Helper methods

        /// <summary>
        /// Fills RootLocations from the service and selects the first root, and in file mode the
        /// first filter. At least one root is expected, since RootLocations[0] throws on an empty
        /// collection.
        /// </summary>
        private async Task InitializeRootLocations()
        {
            // Fill the RootLocations array and the default values
            foreach (var rootDir in (await _remoteResourceProviderService.GetDefaultRootLocations()))
            {
                RootLocations.Add(rootDir);
            }

            SelectedRootLocation = RootLocations[0];

            if (!_isFolderModeEnabled)
            {
                SelectedFilter = FilterEntries[0];
            }

            // Turns on the loading overlay and spinner; GetCurrentLocationItems switches them off
            // again.
            OverlayMessage = _loadingMessage;
            ShowMessageOverlay = true;
            IsSpinnerLoading = true;
        }

        /// <summary>
        /// Requests a page of 200 children of parent, starting at the current NextPageToken, and
        /// appends them to CurrentLocationItems. The overlay shows the loading text during the
        /// call, then the no-results text when nothing returns, or the exception message on
        /// failure. The spinner is switched off in finally on every path.
        /// </summary>
        private async Task GetCurrentLocationItems(RemoteLocation parent, string filter, CancellationToken cancellationToken = default)
        {
            OverlayMessage = _loadingMessage;
            ShowMessageOverlay = true;
            IsSpinnerLoading = true;

            try
            {
                RemoteLocationListPageResults remoteLocationPageResults = await _remoteResourceProviderService.GetRemoteLocationPageItems(parent, filter, 200, NextPageToken, cancellationToken);

                // When cancelled, the page is not added and NextPageToken is left unchanged.
                if (cancellationToken.IsCancellationRequested) 
                {
                    // A more current call to this method was made, abort
                    ShowMessageOverlay = false;
                    return;
                }
                else if (remoteLocationPageResults == null || remoteLocationPageResults.Results.IsNullOrEmpty())
                {
                    // In folder mode, an empty result also clears the selection and disables Open.
                    if (_isFolderModeEnabled)
                    {
                        // Failed to retrieve anything
                        IsOpenEnabled = false;
                        SelectedFile = null;
                    }

                    // ShowMessageOverlay is still true from the start of the method, so this text
                    // stays visible.
                    OverlayMessage = _noResultsFoundMessage;
                    return;
                }
                else
                {
                    foreach (var remoteLocation in remoteLocationPageResults.Results)
                    {
                        CurrentLocationItems.Add(remoteLocation);
                    }

                    // Kept for the next OnLoadMoreFiles call; a null token ends paging.
                    NextPageToken = remoteLocationPageResults.NextPageToken;
                    ShowMessageOverlay = false;
                }
            }
            catch (TaskCanceledException)
            {
                // User navigated away, abort
                ShowMessageOverlay = false;
                return;
            }
            catch (Exception ex) 
            {
                // Other errors, such as Network Issues
                OverlayMessage = ex.Message;
                // Other exceptions are not rethrown; the message stays in the overlay, and items
                // already listed remain.
                ShowMessageOverlay = true;
            }
            finally
            {
                IsSpinnerLoading = false;
            }
        }

        /// <summary>
        /// Decides whether Open is enabled for the newly current item, and records the item as
        /// SelectedFile when it can be chosen.
        /// </summary>
        private void OnCurrentLocationChanged()
        {
            if (_currentLocation == null)
            {
                /* Ignore, if user just removed the selection from the list by clicking on a blank area */
                return;
            }
            else if (!_currentLocation.IsActionable)
            {
                // Entries marked not actionable, such as separators, can never be opened.
                IsOpenEnabled = false;
                return;
            }
            // Only File and non-folder selection is allowed, for all other cases we don't enable the `Select` button
            else if (_currentLocation.IsFolder && !_isFolderModeEnabled)
            {
                // SelectedFile keeps its previous value here; only IsOpenEnabled blocks opening
                // it.
                IsOpenEnabled = false;
            }
            else
            {
                // In folder mode, folders also reach this branch, so a folder can be the result.
                SelectedFile = _currentLocation;
                IsOpenEnabled = true;
            }
        }

        private void Complete(bool result)
        {
            Completed?.Invoke(this, new CompletedEventArgs(result));
        }

        private void OpenFile()
        {
            // Used by OpenCommand and by ExpandOrOpenSelectedLocation; without an enabled
            // selection it does nothing.
            if (_isOpenEnabled)
            {
                Complete(result: true);
            }
        }

        
        #endregion

        #region IDisposable Support

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes the token source currently held.
                _rootSelectionTokenSource.Dispose();
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
