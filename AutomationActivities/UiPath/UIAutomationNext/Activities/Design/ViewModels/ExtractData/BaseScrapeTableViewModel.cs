/*
 * Part of a view model that drives the interactive selection steps of table and list extraction:
 * picking a "next" link for multi-page scraping, starting column selection, and reacting to
 * selection, computer-vision and highlight-option events raised by SelectionProvider.
 * AddNextLinkEntry and AddColumnEntry both first call RefreshTableAndNodesIfNeeded. That call
 * re-finds the table in the application when columns exist but the cached Table node is gone or
 * invalid, then rebuilds the descriptor, source columns and extracted data. Handlers are attached
 * before a selection starts, and SelectionState tracks which step the user is in. Busy wrappers
 * set IsBusy around asynchronous work.
 */
using ActiproSoftware.Windows;
using System;
using System.Activities.Presentation;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;
using UiPath.Shared.Activities.Design.Models;
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Main;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.ExtractData;
using BrowserType = UiPath.UIAutomationNext.Enums.NBrowserType;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData
{
    internal partial class BaseScrapeTableViewModel : BaseViewModel, IScrapeTableViewModel
    {
        /// <summary>
        /// Returns true only when a next link was picked and stored. It returns false when the
        /// table cannot be re-found, when multi-page scraping is unsupported, or when the selection
        /// ends with no anchor.
        /// </summary>
        protected async Task<bool> AddNextLinkEntry()
        {
            var result = false;

            _logger.Debug?.Write(nameof(AddNextLinkEntry));
            // Prefer the descriptor of the current table and fall back to the target being edited
            // when no descriptor exists yet.
            var target = _tableDescriptor?.Element ?? _editTableTarget;
            if (!await RefreshTableAndNodesIfNeeded(target))
                return result;

            // Checked after the refresh because a refresh that re-finds the table recomputes
            // IsMultiPageScrapingSupported from the new node.
            if (!IsMultiPageScrapingSupported)
                return result;

            AttachSelectionEvents();
            // NextLinkSelectionChanged stops the selection as soon as a target element is picked,
            // which lets the awaited StartSelection below return.
            SelectionProvider.SelectionChanged += NextLinkSelectionChanged;

            var selectionOptions = new SelectionOptions
            {
                AutoClose = true,
                EnableAddAnchor = true,
                EnableHelper = false,
                SelectionMode = SelectionMode.Element,
                EnableChangeAnchor = true,
                AutoShowEdit = false,
                PointOptions =
                {
                    Enable = true,
                    Point = new PointData()
                }
            };

            IsComputerVisionEnabled = false;
            IsComputerVisionLoading = true;
            // SelectNextLink stays set only while the selection runs; the finally block always
            // puts it back to Idle.
            SelectionState = DataSelectionState.SelectNextLink;

            try
            {
                var nextLinkAnchor = await SelectionProvider.StartSelection(new DataSelectionOptions
                {
                    ActivityType = SelectionActivityType.ExtractDataNextLink,
                    SelectionOptions = selectionOptions,
                    Application = App,
                    OCREngine = OCREngine
                });

                if (nextLinkAnchor == null)
                    return result;

                // Reached only with a non-null anchor, so a stored next link always has a target.
                await SetNextLink(new DataNextLink { Target = nextLinkAnchor });
                result = true;
            }
            finally
            {
                // Cleanup runs on success, cancel and exception alike. Without it the handlers
                // would stay attached, and a later selection would also trigger
                // NextLinkSelectionChanged.
                SelectionState = DataSelectionState.Idle;
                RefreshCommands();
                DetachSelectionEvents();
                SelectionProvider.SelectionChanged -= NextLinkSelectionChanged;
            }

            return result;
        }

        /// <summary>
        /// Does work only when columns are defined and the cached Table is null or no longer valid;
        /// otherwise it returns true at once. Returns false when App is null, when no application
        /// descriptor is found, or when the search finds no target.
        /// </summary>
        protected async Task<bool> RefreshTableAndNodesIfNeeded(ITarget target)
        {
            var cancellationToken = CancellationToken.None;
            if (ColumnsDefinition.Any() && !await IsTableAlive())
            {
                ISearchResult findResult = null;
                // Cleared before the lookup so a failed search leaves no stale descriptor and no
                // earlier extraction error.
                _targetAppDescriptor = null;
                ExtractionErrorMessage = null;
                if (App != null)
                {
                    _targetAppDescriptor = await SelectionProvider.GetApplicationDescriptorElement(App, true, cancellationToken);
                    if (_targetAppDescriptor != null)
                    {
                        var findRequest = new FindInApplicationRequest
                        {
                            ApplicationNode = _targetAppDescriptor.NodeX,
                            Application = App,
                            Target = target
                        };
                        // The search is rooted at the application descriptor node, so it looks for
                        // the target only inside the current application.
                        findResult = await _targetFindService.FindAsync(findRequest, cancellationToken);
                    }
                }

                // Every failed path ends here. Table is set to null, so later IsTableAlive checks
                // keep failing until a refresh succeeds.
                if (findResult?.Target?.Target == null)
                {
                    Table = null;
                    RefreshCommands();
                    UpdateStrings(SelectionState);
                    NotifyChanges();
                    // The error dialog is not shown in offline edit or when an extraction error is
                    // already set.
                    if (!IsOfflineEdit && !IsExtractionError)
                        await SelectionProvider.ShowErrorAsync(Properties.UiPath_UIAutomationNext.OpenApplicationError);

                    return false;
                }

                // Each following step works on the newly found node: descriptor, multi-page
                // support, source columns, then a fresh extraction.
                Table = findResult.Target.UiNode;
                await SetupTableDescriptor(cancellationToken);
                IsMultiPageScrapingSupported = await _driverAsyncService.SupportsMultipageScrapingAsync(Table);
                var list = await CreateSourceColumns(cancellationToken);
                await this.ExtractData(list);
                RefreshCommands();
            }
            return true;
        }

        /// <summary>
        /// An existing descriptor is reused unless force is true. For an anchorable target in a
        /// browser application, a missing BrowserURL is filled from the Url attribute of the
        /// table's top parent and then copied to the app model. Exceptions are traced and
        /// swallowed, so the work stops wherever it failed and no exception reaches the caller.
        /// </summary>
        private async Task SetTargetElementDescriptor(bool force, CancellationToken cancellationToken)
        {
            try
            {
                if(force || _tableDescriptor is null)
                    _tableDescriptor = await SelectionProvider.GetTargetDescriptorElement(Table, cancellationToken);

                var target = _tableDescriptor?.Element;
                // Non-anchorable targets carry no browser URL, so nothing more is done for them.
                if (target is not ITargetAnchorable tableTarget)
                    return;

                var tableParent = await _driverAsyncService.GetTopParentAsync(Table);
                if (tableTarget.BrowserURL is null && App.BrowserType != BrowserType.None)
                {
                    tableTarget.BrowserURL = await _driverAsyncService.GetValueAsync<string>(tableParent, UiNodeAttribute.Url);
                }

                UpdateAppBrowserUrl(tableTarget);
            }
            catch(Exception ex)
            {
                ex.Trace(TraceEventType.Error);
            }
        }

        /// <summary>
        /// Only a TargetAppModel is updated, and only with a non-blank URL, so a blank URL never
        /// overwrites the stored one.
        /// </summary>
        private void UpdateAppBrowserUrl(ITargetAnchorable tableTarget)
        {
            if(App is TargetAppModel model && !tableTarget.BrowserURL.IsNullOrWhiteSpace())
            {
                model.Url = tableTarget.BrowserURL;
            }
        }

        /// <summary>
        /// Stops the selection once the first application in the selection has a Target element and
        /// none of its elements has the Updated status. While any element is Updated, the selection
        /// stays open.
        /// </summary>
        private void NextLinkSelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            var selectionData = SelectionProvider.GetSelectionDataSlim();
            var appData = selectionData?.Selection?.FirstOrDefault();
            if (appData?.Elements.FirstOrDefault(e => e.Type == ElementType.Target) == null)
                return;

            if (appData.Elements.FirstOrDefault(e => e.Status == ElementStatus.Updated) != null)
                return;

            // Not awaited, because this is a synchronous event handler; false is passed to
            // StopSelection.
            SelectionProvider.StopSelection(false).DoNotAwait();
        }


        /// <summary>
        /// Unlike AddNextLinkEntry, this starts the selection without awaiting it. Results arrive
        /// through ColumnSelectionChanged and CvStatusChanged, and a fresh DataSourceColumn
        /// collects the elements picked for the new column.
        /// </summary>
        protected async Task AddColumnEntry()
        {
            var target = _tableDescriptor?.Element ?? _editTableTarget;
            if (!await RefreshTableAndNodesIfNeeded(target))
                return;

            AttachSelectionEvents();
            SelectionProvider.SelectionChanged += ColumnSelectionChanged;
            SelectionProvider.CvDataUpdated += CvStatusChanged;

            _currentSourceColumn = new DataSourceColumn();
            SelectionState = DataSelectionState.SelectFirstElement;
            IsComputerVisionEnabled = false;
            // Loading is shown only when computer vision can run, because CvStatusChanged is what
            // clears the flag.
            if (CanComputerVisionExecute())
                IsComputerVisionLoading = true;
            SelectionProvider.StartSelection(new DataSelectionOptions
            {
                ActivityType = this.ExtractionContent == ExtractionContent.Table
                    ? SelectionActivityType.ExtractDataStructuredAddElement
                    : SelectionActivityType.ExtractDataAddElement,
                Application = App,
                OCREngine = OCREngine
            }).DoNotAwait();
        }

        /// <summary>
        /// Resets all computer-vision flags first, then enables computer vision only for a response
        /// with no error and a nonzero element count. A null response leaves it disabled with no
        /// message; a response with an error stores the message and leaves it disabled.
        /// </summary>
        private void CvStatusChanged(object sender, ComputerVisionRefreshEventArgs e)
        {
            var response = e.Response;
            IsComputerVisionLoading = false;
            IsComputerVisionEnabled = false;
            ComputerVisionErrorMessage = null;

            if (response is null)
                return;

            if (!response.ErrorMessage.IsNullOrEmpty())
            {
                ComputerVisionErrorMessage = response.ErrorMessage;
                return;
            }

            if (response.TotalNumberOfElements != 0)
                IsComputerVisionEnabled = true;
        }

        /// <summary>
        /// A null Table counts as not alive without calling the driver.
        /// </summary>
        private async Task<bool> IsTableAlive()
        {
            var result = Table != null;
            if (result)
                result = await _driverAsyncService.IsValidAsync(Table);

            return result;
        }

        /// <summary>
        /// For Delete, the element is removed from the current column, and the delete is cancelled
        /// when the element does not belong to that column. Removing the last element clears the
        /// column descriptors, closes the attribute options and goes back to the first-element
        /// step; otherwise the state becomes the second-element step.
        /// </summary>
        private void SelectionProviderIdleOptionSelected(object sender, OptionSelectedEventArgs e)
        {
            if(e.Option == HighlightOptionType.Delete)
            {
                if (_currentSourceColumn.SourceTargets.Remove(e.Element.Element as ITargetDescriptorElement))
                {
                    if (!_currentSourceColumn.SourceTargets.Any())
                    {
                        ClearCurrentColumnDescriptors();
                        TryForceCloseSelectAttributeOptionsAsync().DoNotAwait();
                        SelectionState = DataSelectionState.SelectFirstElement;
                    }
                    else
                        SelectionState = DataSelectionState.SelectSecondElement;

                    // If elements remain in this column or earlier columns exist, extraction
                    // reruns. Otherwise extraction goes back to automatic and the state is fully
                    // reset.
                    if (_currentSourceColumn.SourceTargets.Any() || SourceColumns.Any())
                    {
                        StructuredExtractTableData().DoNotAwait();
                        return;
                    }
                    ExtractionType = ExtractType.Automatic;
                    ResetCurrentState();
                    SelectionState = DataSelectionState.SelectFirstElement;
                }
                else
                    e.Cancel = true;
            }
            else if(e.Option == HighlightOptionType.ExitLeftArrow)
            {
                // With the attribute selector open, ExitLeftArrow picks the Attr extractor;
                // otherwise it ends the selection. The option is cancelled in both cases.
                if (_selectAttributeViewModel is not null)
                {
                    _selectAttributeViewModel.AttributeSelected((int)ExtractorType.Attr);
                }
                else
                    StopSelection().DoNotAwait();

                e.Cancel = true;
            }
        }

        /// <summary>
        /// Offers only Delete and ExitLeftArrow, and only on elements already collected in the
        /// current column.
        /// </summary>
        private void SelectionProviderIsIdleOptionAvailable(object sender, OptionSelectedEventArgs e)
        {
            if (e.Option != HighlightOptionType.Delete && e.Option != HighlightOptionType.ExitLeftArrow)
            {
                e.Cancel = true;
                return;
            }
                e.Cancel = !_currentSourceColumn.SourceTargets.Contains(e.Element.Element as ITargetDescriptorElement);
        }

        protected virtual void SelectionProviderOnExtensionInstallRequested(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds metadata from the existing columns plus the new one, then decides whether to
        /// switch to full-table extraction. The returned metadata and table are non-null only when
        /// the first value is true.
        /// </summary>
        private async Task<(bool extractFullTable, IDataScrapingMetadata scrapeMetadata, IUiNodeX table)> ShouldExtractFullTableAsync(DataSourceColumn newColumn, bool shouldExtractFullTable)
        {
            var columns = new List<IDataSourceColumn>(SourceColumns) { newColumn };
            var scrapeMetadata = await _dataExtractionService.GetMetadataAsync(columns, excludeUpdateEntryForUpdatedItems: false);
            var table = _dataExtractionService.GetNativeTableContainer(scrapeMetadata);
            var isSapWebTable = _dataExtractionService.GetIsSapWebTableFlag(scrapeMetadata);
            // Requires at least one target in the current column; First throws on an empty list.
            var selectedUiNode = _currentSourceColumn.SourceTargets.First();
            var ui = await _driverAsyncService.GetValueAsync<string>(selectedUiNode?.NodeX, UiNodeAttribute.UiSystemName);

            // UiElement content is allowed only for web controls, checked on the first picked
            // element.
            if (this.ExtractionContent == ExtractionContent.UiElement && !ui.Equals("webctrl", StringComparison.OrdinalIgnoreCase))
                throw new RestrictedToWebException(Properties.UiPath_UIAutomationNext.ActivityNameForEachUiElement);

            // With no native table, a non-web element is an error and a web element simply
            // continues as a single column.
            if (table is null)
            {
                if (!ui.Equals("webctrl", StringComparison.OrdinalIgnoreCase))
                    throw new InvalidOperationException(Properties.UiPath_UIAutomationNext.ExtractDataControl);

                return (false, null, null);
            }

            if (this.ExtractionContent == ExtractionContent.UiElement)
                return (false, null, null);

            var subsystem = await _driverAsyncService.GetSubsystemAsync(table);
            var messageSettings = new MessageSettings
            {
                Message = Properties.UiPath_UIAutomationNext.ExtractTableQuestion,
                Caption = Properties.UiPath_UIAutomationNext.ExtractTable_MessageBox_Title,
                Buttons = System.Windows.MessageBoxButton.YesNo,
                Icon = System.Windows.MessageBoxImage.Question
            };

            // The question dialog appears only when every earlier condition is false, because ||
            // short-circuits. For example, a non-web table or a SAP web table returns true without
            // asking.
            if (!subsystem.Equals("webctrl", StringComparison.OrdinalIgnoreCase) ||
                isSapWebTable ||
                IsAutoFullTableExtraction ||
                shouldExtractFullTable ||
                System.Windows.MessageBoxResult.Yes == await SelectionProvider.ShowMessageAsync(messageSettings))
            {
                return (true, scrapeMetadata, table);
            }

            return (false, null, null);
        }

        /// <summary>
        /// The _processSelection delegate decides whether the provider should process these element
        /// changes.
        /// </summary>
        protected void ColumnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            e.ProcessSelectionChanges = _processSelection(e.ElementSelectionChanges);
        }

        protected Task RemoveHighlights(IUiNodeX target, bool removeExtractAttribute = true)
            => _dataExtractionService.RemoveHighlightResultsAsync(target, removeExtractAttribute);

        /// <summary>
        /// Acts only while highlights are visible. A column is matched by finding a source column
        /// whose attribute name equals the column's ReferenceName. The old column is highlighted
        /// again with HighlightResultsAsync and the new one with HighlightSelectionAsync, each
        /// using the first attribute of its source column.
        /// </summary>
        protected async Task SelectedModelChanged(DataEntry oldModel, DataEntry newModel)
        {
            if (!IsHighlightVisible)
                return;

            if (oldModel is DataColumn oldColumn)
            {
                var oldSourceColumn = SourceColumns.FirstOrDefault(c => c.Attributes.Any(a => a.Name == oldColumn.ReferenceName));
                if (oldSourceColumn != null)
                {
                    var attribute = oldSourceColumn.Attributes.First().Name;
                    await _dataExtractionService.HighlightResultsAsync(Table, attribute);
                }
            }

            if (newModel is DataColumn newColumn)
            {
                var newSourceColumn = SourceColumns.FirstOrDefault(c => c.Attributes.Any(a => a.Name == newColumn.ReferenceName));
                if (newSourceColumn != null)
                {
                    var attribute = newSourceColumn.Attributes.First().Name;
                    await _dataExtractionService.HighlightSelectionAsync(Table, attribute);
                }
            }
        }

        protected bool ValidateColumns()
        {
            // Only the first invalid column's message is used, so the user sees one error at a
            // time.
            var firstValidationError = ColumnsDefinition.Where(cd => !cd.IsValid()).Select(cd => cd.ValidationErrorMessage).FirstOrDefault();
            if (!string.IsNullOrEmpty(firstValidationError))
            {
                // The dialog is not awaited, so false is returned right away while the message is
                // still showing.
                SelectionProvider.ShowErrorAsync(firstValidationError).DoNotAwait();
                return false;
            }

            return true;
        }

        protected virtual async Task WrapIsBusy(Func<Task> execution)
        {
            // IsBusy is reset in finally, so a failing execution does not leave the view stuck
            // busy.
            IsBusy = true;
            try
            {
                await execution();
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected virtual Task<T> SafeBusyAsync<T>(Func<Task<T>> execution)
        {
            // Task.Run starts the delegate on a thread-pool thread, so IsBusy is set and cleared
            // from that thread, not from the caller's thread.
            return Task.Run(async () =>
            {
                IsBusy = true;
                try
                {
                    return await execution();
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }
        protected virtual Task SafeBusyAsync(Func<Task> execution)
        {
            return Task.Run(async () =>
            {
                IsBusy = true;
                try
                {
                    await execution();
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// The synchronous delegate runs inside the Task.Run lambda on a pool thread, and any
        /// exception it throws surfaces through the returned task.
        /// </summary>
        private Task<T> SafeBusyAsync<T>(Func<T> execution)
            => SafeBusyAsync<T>(() => Task.FromResult(execution()));

        /// <summary>
        /// The default has no screenshot and returns a completed task with null; derived classes
        /// can override it.
        /// </summary>
        protected virtual Task<string> GetScreenshot(IDescriptorElement parentDescriptor, IDescriptorElement target)
        {
            return Task.FromResult((string)null);
        }
    }
}
