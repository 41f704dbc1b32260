/*
 * Runs a data-scraping wizard in which the user picks screen elements to define table columns and
 * then previews the extracted rows. Next and Previous clicks go through WrapWizardAction, which
 * looks up the current page in _nextActions or _prevActions, runs that async page action, then
 * replays the wizard command so navigation happens only after the action finishes. Page actions
 * minimize the window and start an element selection scoped to the parent application card. They
 * store picks in _columns and CurrentColumn, rebuild XmlMetadata through the data extraction
 * service and load the extracted XML into a DataTable for the preview grid. The usual order is
 * first element, second element, configure columns, preview; a table found above the first pick
 * jumps straight to the preview. Closing the selection screen sets _isCloseRequested, which later
 * steps check so they stop and close the wizard.
 */
using System;
using System.Activities.Presentation.Model;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.Shared.Recorder.Main;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Windows;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;
using Xceed.Wpf.Toolkit;
using Xceed.Wpf.Toolkit.Core;
using UiPath.Shared.Recorder.Design.Services.Contracts;
using static UiPath.Shared.Recorder.Design.Wpf;
using SelectionMode = UiPath.Shared.Recorder.Main.Contracts.SelectionMode;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    internal class DataScrapingWizardViewModel : BaseViewModel
    {
        private readonly IDriverService _driverService = ServiceResolver.Instance.Get<IDriverService>();
        private readonly IWindowService _windowService = ServiceResolver.Instance.Get<IWindowService>();
        private readonly IDataExtractionService _dataExtractionService = ServiceResolver.Instance.Get<IDataExtractionService>();
        private readonly IProcessService _processService = ServiceResolver.Instance.Get<IProcessService>();
        private readonly IUISelectionService _uiSelectionService = ServiceResolver.Instance.Get<IUISelectionService>();

        /// <summary>
        /// Columns defined so far, in selection order. The last entry is the one restored when the
        /// user steps back, and the count feeds the generated column names.
        /// </summary>
        private readonly List<ColumnData> _columns = new List<ColumnData>();
        private readonly IDataScrapingWizardWindow _window;
        private readonly ModelItem _modelItem;

        private readonly Dictionary<WizardPage, WizardAction> _nextActions;
        private readonly Dictionary<WizardPage, WizardAction> _prevActions;

        private ColumnData _currentColumn;
        /// <summary>
        /// Number of columns that extract both text and URL, counted when leaving the
        /// configure-columns page. Each such column uses two names, so this is added to the column
        /// count to keep generated names distinct.
        /// </summary>
        private int _bothAttrCount;
        /// <summary>
        /// Raw XML from the last extraction, kept so ShowExtractedData can rebuild the preview
        /// table.
        /// </summary>
        private string _xmlData;
        private int _maximumResults = 100;

        /// <summary>
        /// Set while a page action runs, so further Next or Previous clicks are cancelled instead
        /// of starting a second action.
        /// </summary>
        private bool _preventWizardAction;
        /// <summary>
        /// Marks that the next Next or Previous event is the one WrapWizardAction replays itself;
        /// _cancelWrapperAction holds whether that replayed navigation must be cancelled.
        /// </summary>
        private bool _isWrapperAction;
        private bool _cancelWrapperAction;

        /// <summary>
        /// Created anew by each selection screen and disposed when the window closes. It also
        /// resolves table descriptors after selection, so a selection must have run before
        /// SetFirstElementAsync or ExtractStructuredDataAsync use it.
        /// </summary>
        private IDriverDescriptorProvider _driverDescriptorProvider;
        private ITargetDescriptorElement _secondElementDescriptor;
        /// <summary>
        /// Set by the selection screen's close callback and never cleared. Once it is true, the
        /// wizard stops minimizing or restoring and closes itself.
        /// </summary>
        private bool _isCloseRequested;

        public DataScrapingWizardViewModel(IDataScrapingWizardWindow window, ModelItem modelItem)
        {
            _window = window ?? throw new ArgumentNullException(nameof(window));
            _modelItem = modelItem ?? throw new ArgumentNullException(nameof(modelItem));

            // OnNext and OnPrevious look pages up with the dictionary indexer, so they rely on the
            // current page having an entry in the matching map.
            _nextActions = new Dictionary<WizardPage, WizardAction>
            {
                { _window.FirstElementPage, FirstElementPageNextAsync },
                { _window.SecondElementPage, SecondElementPageNextAsync },
                { _window.ConfigureColumnsPage, ConfigureColumnsPageNextAsync }
            };

            _prevActions = new Dictionary<WizardPage, WizardAction>
            {
                { _window.SecondElementPage, SecondElementPagePreviousAsync },
                { _window.ConfigureColumnsPage, ConfigureColumnsPagePreviousAsync },
                { _window.PreviewDataPage, PreviewDataPreviousAsync }
            };
        }

        public ColumnData CurrentColumn
        {
            get => _currentColumn;
            set => SetIfChanged(value, ref _currentColumn);
        }

        public IUiNodeX Target { get; private set; }

        public ITargetDescriptorElement TableDescriptor { get; private set; }

        public ITargetDescriptorElement TargetDescriptorElement { get; private set; }

        public string XmlMetadata { get; private set; }

        public int MaximumResults
        {
            get => _maximumResults;
            set => SetIfChanged(value, ref _maximumResults);
        }

        /// <summary>
        /// Clears result highlights on the target and disposes the descriptor provider; setting the
        /// field to null keeps a later call from disposing it again.
        /// </summary>
        public void OnWindowClosing()
        {
            _dataExtractionService.RemoveHighlightResults(Target);

            _driverDescriptorProvider?.Dispose();
            _driverDescriptorProvider = null;
        }

        /// <summary>
        /// This is async void because it serves as an event handler. WrapWizardAction catches
        /// exceptions thrown by the page action and shows them as errors.
        /// </summary>
        public async void OnNext(CancelRoutedEventArgs args) =>
            await WrapWizardAction(_nextActions[_window.CurrentPage], args, WizardCommands.NextPage);

        public async void OnPrevious(CancelRoutedEventArgs args) =>
            await WrapWizardAction(_prevActions[_window.CurrentPage], args, WizardCommands.PreviousPage);

        public void OnHelp()
        {
            const string HelpLink = "https://docs.example/studiox/v2020.4/docs/tutorial-extracting-table-data-from-a-web-page-and-editing-it-in-excel"; //NOLINT: The string is a URI
            _processService.LaunchProcess(string.Format(HelpLink, CultureInfo.CurrentUICulture.TwoLetterISOLanguageName));
        }

        /// <summary>
        /// Opens the metadata editor modally over the wizard. It re-extracts only when the dialog
        /// is accepted and the edited text differs from the sanitized current metadata. Blank text
        /// shows an error. Otherwise the new metadata is stored only after extraction succeeds, so
        /// a failing edit leaves the previous XmlMetadata and preview in place.
        /// </summary>
        public void OnEditMetadata()
        {
            var viewModel = new EditMetadataWindowViewModel(XmlMetadata);
            var editWindow = new EditMetadataWindow(viewModel)
            {
                Owner = _window as Window
            };
            var result = editWindow.ShowDialog();

            if (result == true && !GetSanitizedXmlMetadata().Equals(viewModel.XmlMetadata))
            {
                try
                {
                    if (string.IsNullOrWhiteSpace(viewModel.XmlMetadata))
                    {
                        _windowService.ShowError(UiPath_UIAutomationNext.DataScraping_EmptyDataDefinition);
                    }
                    else
                    {
                        _xmlData = _driverService.ExtractData(Target, viewModel.XmlMetadata);
                        XmlMetadata = viewModel.XmlMetadata;
                        ShowExtractedData();
                    }
                }
                catch (Exception ex)
                {
                    ex.Trace();
                    _windowService.ShowError(GetLocalizedErrorMessage(ex));
                }
            }
        }

        /// <summary>
        /// Starts another column from the preview page. The second-element page's Back is pointed
        /// at the preview, so leaving that page returns to the current results. The first pick runs
        /// here directly; if it is cancelled, the wizard stays on the preview page.
        /// </summary>
        public async Task ExtractCorrelatedDataAsync(CancelRoutedEventArgs args)
        {
            _window.SecondElementPage.BackButtonVisibility = WizardPageButtonVisibility.Visible;
            _window.SecondElementPage.CanSelectPreviousPage = true;
            _window.SecondElementPage.PreviousPage = _window.PreviewDataPage;

            await SelectFirstElementAsync(args);
            if (args.Cancel)
            {
                return;
            }

            _window.CurrentPage = _window.SecondElementPage;
        }

        /// <summary>
        /// Apostrophes become &amp;apos; before double quotes become single quotes, because the
        /// reverse order would also escape the quotes just converted. For example, a="x'y" becomes
        /// a='x&amp;apos;y'. XmlMetadata must already be set.
        /// </summary>
        public string GetSanitizedXmlMetadata() =>
            XmlMetadata.Replace("'", "&apos;").Replace("\"", "'");

        private const string DefaultDataTableName = "DataTable";

        /// <summary>
        /// Fixed metadata used when the first pick lies inside a table; it replaces any
        /// column-based metadata with a whole-table extraction.
        /// </summary>
        private const string TableMetadata =
            "<extract-table get_columns_name=\"1\" get_empty_columns=\"1\" " +
            "columns_name_source=\"Longest\" />";

        /// <summary>
        /// The wizard navigates as soon as the Next or Previous event returns. So the original
        /// event is always cancelled, and the async action runs on a copy of its arguments. When
        /// the action finishes, the same command runs again on the wizard control. That replayed
        /// event reenters here through OnNext or OnPrevious and hits the first branch, which clears
        /// the flags and lets navigation proceed unless the action set Cancel. Clicks that arrive
        /// while an action is still running hit the second branch and are cancelled.
        /// </summary>
        private async Task WrapWizardAction(WizardAction wizardAction, CancelRoutedEventArgs args, RoutedCommand command)
        {
            // Ignore first call when control is called by code during a wizard action
            if (_isWrapperAction)
            {
                _preventWizardAction = false;
                _isWrapperAction = false;
                args.Cancel = _cancelWrapperAction;
                return;
            }

            if (_preventWizardAction)
            {
                args.Cancel = true;
                return;
            }

            _preventWizardAction = true;
            args.Cancel = true;

            try
            {
                var eventArgs = new CancelRoutedEventArgs(Wizard.NextEvent)
                {
                    Source = args.Source,
                    RoutedEvent = args.RoutedEvent
                };

                await wizardAction(eventArgs);

                if (_isCloseRequested)
                {
                    // User closed selection window, close extraction window
                    _window.Close();
                    args.Cancel = true;
                    return;
                }

                // These flags must be set before Execute, because the replayed event reads them on
                // reentry.
                _isWrapperAction = true;
                _cancelWrapperAction = eventArgs.Cancel;
                command.Execute(null, _window.WizardControl);
            }
            catch (Exception ex)
            {
                // On failure all three flags are reset so the next click starts a fresh action,
                // and navigation stays cancelled.
                ex.Trace();
                _windowService.ShowError(GetLocalizedErrorMessage(ex));

                _preventWizardAction = false;
                _isWrapperAction = false;
                _cancelWrapperAction = false;
                args.Cancel = true;
            }
            finally
            {
                // Restores the window after every outcome; RestoreWindow does nothing once closing
                // was requested.
                RestoreWindow();
            }
        }

        /// <summary>
        /// Creates the new column and runs the first selection. When the pick lies in a table, the
        /// column path is skipped: this page's Next points at the preview, the preview's Back
        /// points at this page, and the whole table is extracted and shown. On failure the partly
        /// built column is dropped and navigation is cancelled.
        /// </summary>
        private async Task FirstElementPageNextAsync(CancelRoutedEventArgs args)
        {
            try
            {
                await SelectFirstElementAsync(args);
                if (_isCloseRequested)
                {
                    args.Cancel = true;
                    return;
                }

                if (CurrentColumn?.TableElement != null)
                {
                    _window.ExtractDataButton.Visibility = Visibility.Collapsed;
                    _window.FirstElementPage.NextPage = _window.PreviewDataPage;
                    _window.PreviewDataPage.PreviousPage = _window.FirstElementPage;

                    ExtractTableData();
                    ShowExtractedData();
                }
            }
            catch (Exception ex)
            {
                ex.Trace();
                _columns.Remove(CurrentColumn);
                CurrentColumn = null;
                _windowService.ShowError(GetLocalizedErrorMessage(ex));
                args.Cancel = true;
            }
        }

        private async Task SecondElementPageNextAsync(CancelRoutedEventArgs args)
        {
            // Navigation is cancelled when no second element was picked. Otherwise metadata is
            // rebuilt from all columns, and a node error is re-raised with a second-element
            // message. Bindings are refreshed on the UI thread, the current column's matches are
            // highlighted and the wizard returns to the front.
            args.Cancel = !await SetSecondElementAsync();
            if (args.Cancel)
            {
                return;
            }

            // Extract data must be called BEFORE highlighting, otherwise the highlighted nodes won't be visible
            // and consequently extract data will throw an error
            try
            {
                await ExtractStructuredDataAsync();
            }
            catch (InvalidNodeException)
            {
                throw new InvalidNodeException(UiPath_UIAutomationNext.InvalidNodeDataExtractionSecondElement);
            }

            // Workaround to update the xml when using correlated data extraction
            // Validation will fail without xml
            OnUiThread(() => OnPropertyChanged(nameof(CurrentColumn)));

            _dataExtractionService.HighlightResults(Target, CurrentColumn.Name);

            RestoreWindow();
            _window.Activate();
        }

        private async Task ConfigureColumnsPageNextAsync(CancelRoutedEventArgs args)
        {
            // For example, with two columns and one earlier text-and-URL column, an empty Name2
            // becomes Column3. The counter rises whether or not Name2 was already set, and
            // PreviewDataPreviousAsync lowers it again when the user comes back here.
            if (CurrentColumn.ExtractText && CurrentColumn.ExtractUrl)
            {
                // Bug fix: On creating new columns, getting unique name for both attr,
                // we need to take into account the number of 'both attribute' columns
                // that we have encountered
                if (string.IsNullOrWhiteSpace(CurrentColumn.Name2))
                {
                    CurrentColumn.Name2 = $"Column{_columns.Count + _bothAttrCount}";
                }

                _bothAttrCount++;
            }

            // Highlights are cleared before the preview, and metadata is rebuilt so the column's
            // edited settings take effect.
            _dataExtractionService.RemoveHighlightResults(Target);
            _window.FirstElementPage.CanSelectNextPage = true;

            await ExtractStructuredDataAsync();
            ShowExtractedData();
        }

        /// <summary>
        /// Going back from the second-element page discards the column in progress. With none left,
        /// Back leads to the first page. Otherwise the previous column becomes current and the
        /// preview is recomputed from the remaining columns.
        /// </summary>
        private async Task SecondElementPagePreviousAsync(CancelRoutedEventArgs args)
        {
            _columns.Remove(CurrentColumn);
            CurrentColumn = null;

            if (_columns.Count == 0)
            {
                _window.SecondElementPage.PreviousPage = _window.FirstElementPage;
            }
            else
            {
                CurrentColumn = _columns.Last();

                await ExtractStructuredDataAsync();
                ShowExtractedData();
            }
        }

        private Task ConfigureColumnsPagePreviousAsync(CancelRoutedEventArgs args)
        {
            _dataExtractionService.RemoveHighlightResults(Target);

            return Task.CompletedTask;
        }

        private Task PreviewDataPreviousAsync(CancelRoutedEventArgs e)
        {
            // The preview's Back target tells which path led here. FirstElementPage means the
            // table path, so the table column is discarded. Otherwise the user returns to
            // configure the last column, so its highlights are redrawn and its text-and-URL count
            // is undone, because ConfigureColumnsPageNextAsync counts it again.
            if (_window.PreviewDataPage.PreviousPage == _window.FirstElementPage)
            {
                _columns.Remove(CurrentColumn);
                CurrentColumn = null;
            }
            else
            {
                CurrentColumn = _columns.Last();

                _dataExtractionService.RemoveHighlightResults(Target);
                _dataExtractionService.HighlightResults(Target, CurrentColumn.Name);

                if (CurrentColumn.ExtractText && CurrentColumn.ExtractUrl)
                {
                    _bothAttrCount--;
                }
            }

            return Task.CompletedTask;
        }

        private async Task SelectFirstElementAsync(CancelRoutedEventArgs args)
        {
            // The column is added before selection because SetFirstElementAsync treats a list of
            // exactly one column as the first column. Routing is reset to the column path here,
            // and FirstElementPageNextAsync switches it to the table path afterwards when needed.
            // A cancelled pick removes the column.
            CurrentColumn = new ColumnData();
            _columns.Add(CurrentColumn);

            args.Cancel = !await SetFirstElementAsync();
            if (_isCloseRequested)
            {
                // User closed selection window, close extraction window
                return;
            }

            _window.ExtractDataButton.Visibility = Visibility.Visible;
            _window.FirstElementPage.NextPage = _window.SecondElementPage;
            _window.PreviewDataPage.PreviousPage = _window.ConfigureColumnsPage;

            if (args.Cancel)
            {
                _columns.Remove(CurrentColumn);
                CurrentColumn = null;
                return;
            }
        }

        /// <returns>True if the first element was set successfully, false if the operation was cancelled.</returns>
        private async Task<bool> SetFirstElementAsync()
        {
            // For the first column the window stays minimized after selection so the parent-table
            // check runs first; later columns restore it at once.
            var isFirstColumn = _columns.Count == 1;

            var firstElement = await SelectElementAsync(!isFirstColumn);
            if (firstElement == null)
            {
                // User closed selection window, close extraction window
                RestoreWindow();
                return false;
            }

            // In important to ensure if the first element selected by the user is a table or a cell
            if (isFirstColumn)
            {
                // A table above the pick turns the wizard into whole-table extraction. Tables from
                // any subsystem other than "webctrl" are taken without asking, while for those the
                // user is asked first. Declining falls through and treats the pick as an ordinary
                // first element.
                var table = _driverService.GetParentTable(firstElement?.NodeX);
                if (table != null)
                {
                    _window.Activate();

                    string subsystem = _driverService.GetSubsystem(table);
                    if (!subsystem.Equals("webctrl", StringComparison.InvariantCultureIgnoreCase) ||
                        _windowService.ShowQuestion(UiPath_UIAutomationNext.ExtractTableQuestion, UiPath_UIAutomationNext.ExtractTable_MessageBox_Title))
                    {
                        var tableDescriptor = await _driverDescriptorProvider.GetTargetDescriptorElement(table, System.Threading.CancellationToken.None);
                        (tableDescriptor.Element as ITargetAnchorable).InformativeScreenshot = (firstElement?.Element as ITargetAnchorable)?.InformativeScreenshot; //NOLINT

                        // the table may move so the xml metadata is invalid
                        // set new data as first column
                        Target = table;
                        TableDescriptor = tableDescriptor;
                        TargetDescriptorElement = firstElement;
                        CurrentColumn.TableElement = Target;
                        CurrentColumn.Name = string.Empty;

                        // Returns without setting FirstElement; the table path uses Target and
                        // TableElement instead.
                        return true;
                    }
                }

                RestoreWindow();
            }

            CurrentColumn.FirstElement = firstElement?.NodeX;
            return true;
        }

        private async Task<bool> SetSecondElementAsync()
        {
            // Returns false when nothing was picked, which cancels navigation.
            _secondElementDescriptor = await SelectElementAsync(false);
            CurrentColumn.SecondElement = _secondElementDescriptor?.NodeX;

            if (CurrentColumn.SecondElement == null)
            {
                return false;
            }

            // Names are filled only while still null, so names kept from earlier passes survive.
            // With one column and no text-and-URL columns, the names become Column1 and Column2.
            CurrentColumn.Name = CurrentColumn.Name ?? $"Column{_columns.Count + _bothAttrCount}";
            CurrentColumn.Name2 = CurrentColumn.Name2 ?? $"Column{_columns.Count + _bothAttrCount + 1}";

            return true;
        }

        private void ExtractTableData()
        {
            XmlMetadata = TableMetadata;
            // Extraction runs on the sanitized form of the table metadata.
            _xmlData = _driverService.ExtractData(CurrentColumn.TableElement, GetSanitizedXmlMetadata());
        }

        private async Task ExtractStructuredDataAsync()
        {
            // The service may replace the target through the ref argument. A property cannot be
            // passed by ref, hence the local copy. The table descriptor then borrows the second
            // element's screenshot before data is extracted with the new metadata.
            var target = Target;
            XmlMetadata = _dataExtractionService.GetMetadata(_columns, ref target);
            Target = target;
            var tableDescriptor = await _driverDescriptorProvider.GetTargetDescriptorElement(Target, System.Threading.CancellationToken.None);
            if (tableDescriptor?.Element is ITargetAnchorable targetAnchorable)
            {
                targetAnchorable.InformativeScreenshot =
                    (_secondElementDescriptor?.Element as ITargetAnchorable)?.InformativeScreenshot;
            }
            TableDescriptor = tableDescriptor;

            _xmlData = _dataExtractionService.ExtractData(Target, XmlMetadata);
        }

        private void ShowExtractedData()
        {
            // Each call builds a fresh table, so the preview shows only the latest extraction.
            var table = new DataTable(DefaultDataTableName);
            _dataExtractionService.ImportXmlData(_xmlData, table);
            _window.DataPresenter.SetSafeItemsSource(table);
        }

        /// <summary>
        /// Returns null when closing was requested, when the selection screen returned nothing, or
        /// when it returned no element of type Target. Passing false for restoreWindow leaves the
        /// wizard minimized for the caller to restore.
        /// </summary>
        private async Task<ITargetDescriptorElement> SelectElementAsync(bool restoreWindow = true)
        {
            try
            {
                MinimizeWindow();
                var result = await StartSelectionScreen();
                if (_isCloseRequested)
                {
                    // User closed selection window, close extraction window
                    return null;
                }

                return result?.Elements
                    .FirstOrDefault(ei => ei.Type == ElementType.Target)?
                    .Element as ITargetDescriptorElement;
            }
            finally
            {
                if (restoreWindow)
                {
                    RestoreWindow();
                }
            }
        }

        private async Task<ISelectionApplicationData> StartSelectionScreen()
        {
            // A new descriptor provider is requested for each selection and tagged with the model
            // item's activity type.
            _driverDescriptorProvider = ServiceResolver.Instance.Get<IDriverDescriptorProvider>();
            _driverDescriptorProvider.ActivityType = GetActivityType();

            var targetApplication = GetTargetApplication();
            IApplicationDescriptorElement applicationElement = null;
            // Inside an application card, selection is limited to that card's application. If its
            // descriptor cannot be obtained, an error is shown and null is returned.
            if (targetApplication != null)
            {
                applicationElement = await _driverDescriptorProvider.GetApplicationDescriptorAsync(targetApplication, true, System.Threading.CancellationToken.None);
                if (applicationElement == null)
                {
                    _windowService.ShowError(UiPath_UIAutomationNext.OpenApplicationError);
                    return null;
                }
            }

            var options = new SelectionOptions()
            {
                SelectionMode = SelectionMode.Element,
                ElementTypes = SelectionElementTypes.Target,
                AutoClose = true
            };
            if (applicationElement != null)
            {
                options.Applications = new[] { applicationElement };
            }

            return await _uiSelectionService.StartSelectionAsync(_driverDescriptorProvider, options,
                () =>
                {
                    // This callback is the only place that sets _isCloseRequested.
                    _isCloseRequested = true;
                });
        }

        private SelectionActivityType GetActivityType() => _modelItem.ItemType.ToSelectionActivityType();

        private ITargetApp GetTargetApplication()
        {
            var parentAppCard = _modelItem.GetParentActivityValue<NApplicationCard>();
            return parentAppCard?.TargetApp?.ToDesignTargetApp(parentAppCard);
        }

        private void MinimizeWindow()
        {
            if (_isCloseRequested)
            {
                // User closed selection window, close extraction window
                return;
            }

            _window.WindowState = WindowState.Minimized;
        }

        private void RestoreWindow()
        {
            if (_isCloseRequested)
            {
                // User closed selection window, close extraction window
                return;
            }

            _window.WindowState = WindowState.Normal;
        }

        /// <summary>
        /// Maps error codes to localized messages using the text before the first colon. For
        /// example, "ErrTag: ..." maps to the tag message. Anything unmatched, including a message
        /// without a colon, is shown as it is.
        /// </summary>
        private static string GetLocalizedErrorMessage(Exception ex)
        {
            var parts = ex.Message.Split(':');

            return parts[0] switch
            {
                "ErrCorrelation" => UiPath_UIAutomationNext.DataScrapingErrorCorrelation,
                "ErrId" => UiPath_UIAutomationNext.DataScrapingErrorId,
                "ErrMatch" => UiPath_UIAutomationNext.DataScrapingErrorMatch,
                "ErrParent" => UiPath_UIAutomationNext.DataScrapingErrorParent,
                "ErrPattern" => UiPath_UIAutomationNext.DataScrapingErrorPattern,
                "ErrTag" => UiPath_UIAutomationNext.DataScrapingErrorTag,
                _ => ex.Message
            };
        }

        /// <summary>
        /// A page action can set Cancel on the arguments it receives to stop the navigation that
        /// WrapWizardAction replays.
        /// </summary>
        private delegate Task WizardAction(CancelRoutedEventArgs args);
    }
}
