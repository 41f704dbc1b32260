using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.CV;
using UiPath.UIAutomationNext.Models.ExtractData;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData;

/// <summary>
/// The state of the extraction wizard: the table, the columns picked in it (each one a source
/// column of picked elements and the attributes read from them), the preview extracted with the
/// metadata the driver gives for them, the next link and the limit.
/// </summary>
internal partial class BaseScrapeTableViewModel : BaseViewModel, IScrapeTableViewModel
{
    private readonly IBaseLogger _logger = new BaseLogger(new TaggedLoggerFactory().Create(nameof(BaseScrapeTableViewModel)));
    private readonly IDataExtractionService _dataExtractionService;
    private readonly IDriverAsyncService _driverAsyncService;
    private readonly ITargetFindService _targetFindService;
    private readonly IArgumentStringViewService _argumentStringViewService;
    private readonly ITarget _editTableTarget;
    private readonly Func<IEnumerable<IElementInfo>, bool> _processSelection;

    private ITargetDescriptorElement _tableDescriptor;
    private IApplicationDescriptorElement _targetAppDescriptor;
    /// <summary>
    /// This is never null. It is replaced by a new instance rather than cleared once confirmed, so
    /// a column already added to SourceColumns is not emptied by later picks.
    /// </summary>
    private DataSourceColumn _currentSourceColumn = new DataSourceColumn();
    private IExtractDataSelectAttributeViewModel _selectAttributeViewModel;
    private CvTableData _editCvTableData;
    private DataEntry _selectedEntry;
    private DataSelectionState _selectionState;
    private bool _isNextLinkEnabled;
    private bool _isBusy;
    private string _extractionErrorMessage;

    /// <summary>The metadata the preview was last extracted with.</summary>
    private string _metadata;

    public BaseScrapeTableViewModel(ExtractDataWizardData data, BaseDataSelectionProvider selectionProvider, IServiceResolver resolver)
    {
        _dataExtractionService = resolver.Get<IDataExtractionService>();
        _driverAsyncService = resolver.Get<IDriverAsyncService>();
        _targetFindService = resolver.Get<ITargetFindService>();
        _argumentStringViewService = resolver.Get<IArgumentStringViewService>();
        DispatcherService = resolver.Get<IDispatcherService>();
        SelectionProvider = selectionProvider;
        DataPreview = new DataPreviewViewModel(_dataExtractionService);
        _processSelection = ProcessColumnSelection;

        App = data.TargetApp;
        ExtractionContent = data.ExtractionContent;
        // Count is kept even when the type is None. ExtractAsync then sends 0 instead.
        Limit = new DataLimit { Type = data.LimitType, Count = data.MaxResults };
        // An edited extraction starts from its table, metadata, column formats and next link.
        if (data.IsEdit)
        {
            _editTableTarget = data.TableTarget;
            _metadata = data.EditMetadata;
            IsOfflineEdit = data.TargetApp == null;
            ExtractionType = new ExtractMetadataParser(data.EditMetadata).ExtractionType;
            foreach (var format in ScrapeTable.Deserialize(data.EditSettings).Formats)
            {
                Entries.Add(format);
            }

            // This is read after the formats are added, so an edit that brings columns starts as
            // confirmed.
            IsAnyColumnConfirmed = ColumnsDefinition.Any();
            if (data.NextLinkTarget != null)
            {
                // The next link goes in after the columns. New columns are inserted at
                // ColumnsDefinition.Count(), which relies on columns leading the entries.
                Entries.Add(new DataNextLink { Target = data.NextLinkTarget });
                _isNextLinkEnabled = true;
            }
        }

        // The strings must exist before UpdateStrings switches them for the starting state.
        InitializeStrings();
        UpdateStrings(SelectionState);
    }

    public IUiNodeX Table { get; protected set; }

    public List<DataSourceColumn> SourceColumns { get; } = new List<DataSourceColumn>();

    public ObservableCollection<DataEntry> Entries { get; } = new ObservableCollection<DataEntry>();

    public DataEntry SelectedEntry => _selectedEntry;

    public BaseDataPreviewViewModel DataPreview { get; }

    public BaseDataSelectionProvider SelectionProvider { get; }

    public DataLimit Limit { get; private set; }

    public List<LocalizedEnum> LimitTypes { get; } = LocalizedEnum<LimitType>.GetLocalizedValues();

    public ScrapeSettings Settings { get; } = new ScrapeSettings();

    public IDispatcherService DispatcherService { get; }

    public ExtractionContent ExtractionContent { get; }

    public ITargetApp App { get; }

    public OCREngineData OCREngine { get; set; }

    /// <summary>The texts of the view, rebuilt by InitializeStrings and switched by UpdateStrings.</summary>
    public dynamic LocalizationStrings { get; private set; }

    public ExtractType ExtractionType { get; protected set; } = ExtractType.StructuredPlus;

    public NInteractionMode? InteractionMode { get; set; }

    public bool IsOfflineEdit { get; }

    /// <summary>Set by the caller when the full table is taken without asking.</summary>
    public bool IsAutoFullTableExtraction { get; set; }

    public bool IsHighlightVisible { get; set; } = true;

    public bool IsAnyColumnConfirmed { get; private set; }

    public bool IsMultiPageScrapingSupported { get; protected set; }

    public bool IsComputerVisionEnabled { get; protected set; }

    public bool IsComputerVisionLoading { get; protected set; }

    public string ComputerVisionErrorMessage { get; protected set; }

    public bool IsBusy
    {
        get => _isBusy;
        set => SetIfChanged(value, ref _isBusy);
    }

    public DataSelectionState SelectionState
    {
        get => _selectionState;
        set
        {
            if (SetIfChanged(value, ref _selectionState))
            {
                UpdateStrings(value);
            }
        }
    }

    public string ExtractionErrorMessage
    {
        get => _extractionErrorMessage;
        set
        {
            if (SetIfChanged(value, ref _extractionErrorMessage))
            {
                OnPropertyChanged(nameof(IsExtractionError));
            }
        }
    }

    public bool IsExtractionError => !string.IsNullOrEmpty(ExtractionErrorMessage);

    public bool IsNextLinkEnabled
    {
        get => _isNextLinkEnabled;
        // This is not awaited. The setter returns before the next-link entry is added or deleted.
        set => SetNextLinkEnabled(value).DoNotAwait();
    }

    /// <summary>
    /// SetNextLink keeps at most one DataNextLink in the entries.
    /// </summary>
    public DataNextLink DataNextLinkEntry => Entries.OfType<DataNextLink>().FirstOrDefault();

    public bool IsNextLinkIndicated => DataNextLinkEntry != null;

    public IEnumerable<DataColumn> ColumnsDefinition => Entries.OfType<DataColumn>();

    public Task SetSelectedEntryAsync(DataEntry entry) => SetSelectedEntry(entry);

    /// <summary>A new limit extracts the preview again.</summary>
    public void SetLimit(DataLimit limit)
    {
        Limit = limit;
        OnPropertyChanged(nameof(Limit));
        // Without a table or stored metadata, the limit is only stored and takes effect at the
        // next extraction.
        if (Table != null && !string.IsNullOrEmpty(_metadata))
        {
            ExtractAsync(_metadata).DoNotAwait();
        }
    }

    public void SetAutoExtract(bool autoExtract) => Settings.AutoExtract = autoExtract;

    /// <summary>
    /// Takes the column being picked into the table's columns and ends its selection.
    /// </summary>
    public void ConfirmColumn()
    {
        // A column with no attributes is dropped. Contains keeps the same instance from being
        // added twice.
        if (_currentSourceColumn.Attributes.Any() && !SourceColumns.Contains(_currentSourceColumn))
        {
            SourceColumns.Add(_currentSourceColumn);
        }

        IsAnyColumnConfirmed = ColumnsDefinition.Any();
        // The confirmed instance now belongs to SourceColumns, so picking starts on a fresh one.
        _currentSourceColumn = new DataSourceColumn();
        // This is not awaited. The state goes to Idle before the selection has stopped.
        StopSelection().DoNotAwait();
        SelectionState = DataSelectionState.Idle;
        // This runs even when the state was already Idle and the setter raised nothing.
        UpdateStrings(SelectionState);
        RefreshCommands();
    }

    /// <summary>Only the columns of the source column being picked wait for confirmation.</summary>
    public bool IsColumnConfirmVisible(DataColumn column) =>
        _currentSourceColumn.Attributes.Any(a => a.ReferenceName == column.ReferenceName);

    /// <summary>
    /// Picks the column's elements again, from its source column, so that a second element widens
    /// it to the similar ones.
    /// </summary>
    public async Task ExtractSimilarEntryAsync(DataColumn column, System.Drawing.Point? position)
    {
        // Only a confirmed column can be picked again.
        var sourceColumn = SourceColumns.FirstOrDefault(c => c.Attributes.Any(a => a.ReferenceName == column.ReferenceName));
        if (sourceColumn == null)
            return;

        await AddColumnEntry();
        // The column is taken back only when the selection waits for a first element.
        if (SelectionState != DataSelectionState.SelectFirstElement)
            return;

        // While being picked, the column is out of SourceColumns. ConfirmColumn puts it back.
        SourceColumns.Remove(sourceColumn);
        _currentSourceColumn = sourceColumn;
        SelectionState = DataSelectionState.SelectSecondElement;
    }

    /// <summary>
    /// Closes the attribute options of a column; true when they were open. With
    /// resetCurrentColumn the column being picked starts over.
    /// </summary>
    public async Task<bool> TryForceCloseSelectAttributeOptionsAsync(bool resetCurrentColumn = true, bool fromSelectionOnly = false)
    {
        var options = _selectAttributeViewModel;
        // With fromSelectionOnly, options opened from extract similar stay open.
        if (options is null || (fromSelectionOnly && options.FromExtractSimilar))
            return false;

        // The field is cleared before the close is awaited, so a second call during the close
        // returns false.
        _selectAttributeViewModel = null;
        await DispatcherService.InvokeAsync(options.Close);
        if (resetCurrentColumn)
        {
            ClearCurrentColumnDescriptors();
        }

        return true;
    }

    /// <summary>
    /// Reads the attribute from the column's elements as a new column of the preview. The first
    /// column of a native table may take the whole table.
    /// </summary>
    public async Task StructuredTableColumnAttributeSelectedAsync(UiNodeAttribute attribute, bool isExtra = false,
        DataSourceColumn fromColumn = null, bool fromExtractSimilar = false)
    {
        // Passing false keeps the targets just picked for this column.
        await TryForceCloseSelectAttributeOptionsAsync(false);
        var column = fromColumn ?? _currentSourceColumn;
        // The same generated name serves as both the display name and the reference name.
        var name = NextColumnName();
        column.Attributes.Add(new ColumnAttribute { Name = name, ReferenceName = name });

        // A full table is offered only for the first attribute of the very first column, picked by
        // selection rather than as an extra or from extract similar.
        if (!isExtra && !fromExtractSimilar && !SourceColumns.Any() && column == _currentSourceColumn)
        {
            var (extractFullTable, scrapeMetadata, table) = await ShouldExtractFullTableAsync(column, false);
            if (extractFullTable)
            {
                ExtractionType = ExtractType.Full;
                Table = table;
                await SetupTableDescriptor(CancellationToken.None);
                IsMultiPageScrapingSupported = await _driverAsyncService.SupportsMultipageScrapingAsync(Table);
                await ExtractAsync(_dataExtractionService.GetNativeTableMetadata(scrapeMetadata));
                // ExtractAsync has already added the table's own columns, so no StructuredPlus
                // entry is inserted here.
                ConfirmColumn();
                return;
            }
        }

        ExtractionType = ExtractType.StructuredPlus;
        // The column is inserted after the last column, ahead of any next link. For example, with
        // two columns and a next link, index 2 places it before the link.
        Entries.Insert(ColumnsDefinition.Count(), new DataColumn { Name = name, ReferenceName = name });
        await StructuredExtractTableData();
    }

    /// <summary>
    /// Extracts the preview from the driver's metadata of the picked columns, the column being
    /// picked included.
    /// </summary>
    protected async Task StructuredExtractTableData()
    {
        // Columns without targets add nothing to the metadata and are skipped.
        var columns = SourceColumns.Where(c => c.SourceTargets.Any()).ToList();
        // The column being picked goes last, unless it is already among the source columns.
        if (_currentSourceColumn.SourceTargets.Any() && !columns.Contains(_currentSourceColumn))
            columns.Add(_currentSourceColumn);

        if (!columns.Any())
        {
            CleanupMetadata();
            DataPreview.LoadData(string.Empty);
            return;
        }

        var scrapeMetadata = await _dataExtractionService.GetMetadataAsync(columns, excludeUpdateEntryForUpdatedItems: true);
        var table = _dataExtractionService.GetNativeTableContainer(scrapeMetadata);
        // The table descriptor and multi-page check are redone only when the driver reports a
        // different container instance.
        if (table != null && !ReferenceEquals(table, Table))
        {
            Table = table;
            await SetupTableDescriptor(CancellationToken.None);
            IsMultiPageScrapingSupported = await _driverAsyncService.SupportsMultipageScrapingAsync(Table);
        }

        await ExtractAsync(_dataExtractionService.GetNativeTableMetadata(scrapeMetadata));
        // Result highlights cover only confirmed columns. The column being picked gets the
        // selection highlight.
        await HighlightColumnsAsync(SourceColumns);
    }

    private async Task ExtractAsync(string metadata)
    {
        _metadata = metadata;
        // A limit of type None sends 0, whatever Count holds.
        var maxResults = Limit.Type == LimitType.None ? 0 : Limit.Count;
        // With no table or no metadata the result is null, and LoadData then shows an empty
        // preview.
        var result = Table == null || string.IsNullOrEmpty(metadata)
            ? null
            : await _dataExtractionService.ExtractDataAndFlagResultsAsync(Table, metadata, maxResults, 0);
        DataPreview.LoadData(result?.GetData());
        // A full table brings its own columns: those that no entry names yet get one, before the
        // next link.
        if (ExtractionType == ExtractType.Full)
        {
            foreach (System.Data.DataColumn column in DataPreview.Data.Columns)
            {
                // Entries are matched by ReferenceName against the table's column name, so columns
                // already listed, for example from an edit, are not added twice.
                if (!ColumnsDefinition.Any(c => c.ReferenceName == column.ColumnName))
                    Entries.Insert(ColumnsDefinition.Count(), new DataColumn { Name = column.ColumnName, ReferenceName = column.ColumnName });
            }
        }

        NotifyChanges();
    }

    /// <summary>The found table is extracted again with the columns as they stand.</summary>
    private Task<List<DataSourceColumn>> CreateSourceColumns(CancellationToken cancellationToken) =>
        Task.FromResult(SourceColumns.ToList());

    private async Task ExtractData(List<DataSourceColumn> columns)
    {
        // If any column has picked targets, the data is extracted from them. Otherwise the stored
        // metadata is reused.
        if (columns.Any(c => c.SourceTargets.Any()))
            await StructuredExtractTableData();
        else
            await ExtractAsync(_metadata);
    }

    protected Task SetupTableDescriptor(CancellationToken cancellationToken) => SetTargetElementDescriptor(true, cancellationToken);

    /// <summary>The column's metadata is read again from its remaining attributes at the next extraction.</summary>
    private void ReloadColumnMetadata(DataSourceColumn sourceColumn) => _metadata = null;

    private void CleanupMetadata()
    {
        _metadata = null;
        DataPreview.LoadData(string.Empty);
    }

    private void ResetEntries()
    {
        Entries.Clear();
        // The field is set directly, so SetNextLinkEnabled does not run. The next-link entry
        // already went with Entries.Clear.
        _isNextLinkEnabled = false;
        IsAnyColumnConfirmed = false;
        ResetCurrentState();
        CleanupMetadata();
        // DeleteEntry overwrites this state after the reset with the one it captured.
        SelectionState = DataSelectionState.Idle;
        NotifyChanges();
    }

    private void ResetCurrentState()
    {
        _currentSourceColumn = new DataSourceColumn();
        _selectedEntry = null;
        OnPropertyChanged(nameof(SelectedEntry));
    }

    private void ClearCurrentColumnDescriptors()
    {
        _currentSourceColumn.SourceTargets.Clear();
        _currentSourceColumn.Attributes.Clear();
    }

    /// <summary>
    /// Takes each newly picked target into the column being picked: the first gives the column its
    /// text, the next widen it.
    /// </summary>
    private bool ProcessColumnSelection(IEnumerable<IElementInfo> changes)
    {
        // Only new target descriptors count. Targets already in the column are ignored, so a
        // repeated change adds nothing.
        var picked = changes.Where(e => e.Type == ElementType.Target)
            .Select(e => e.Element as ITargetDescriptorElement)
            .Where(t => t != null && !_currentSourceColumn.SourceTargets.Contains(t))
            .ToList();
        // This returns true even when nothing was taken.
        if (!picked.Any())
            return true;

        // This must be read before AddRange, or the first pick would never be seen as first.
        var isFirst = !_currentSourceColumn.SourceTargets.Any();
        _currentSourceColumn.SourceTargets.AddRange(picked);
        SelectionState = DataSelectionState.SelectSecondElement;
        var pick = isFirst
            ? StructuredTableColumnAttributeSelectedAsync(UiNodeAttribute.Text)
            : StructuredExtractTableData();
        // The pick is not awaited. A fault is shown through the provider's error message,
        // unwrapped from the task's AggregateException.
        pick.ContinueWith(t => SelectionProvider.ShowErrorAsync(t.Exception.GetBaseException().Message), TaskContinuationOptions.OnlyOnFaulted).DoNotAwait();
        return true;
    }

    private string NextColumnName()
    {
        // Numbering starts after the column count and skips names already taken. For example, with
        // Column1 and Column3 present it tries Column3, then returns Column4.
        var index = ColumnsDefinition.Count() + 1;
        while (ColumnsDefinition.Any(c => c.ReferenceName == $"Column{index}"))
            index++;
        return $"Column{index}";
    }

    protected virtual bool CanComputerVisionExecute() => false;

    protected async Task StopSelection()
    {
        // Passing false leaves the column being picked as it is.
        await TryForceCloseSelectAttributeOptionsAsync(false);
        if (SelectionProvider.Running)
            await SelectionProvider.StopSelection(false);
    }

    private void AttachSelectionEvents()
    {
        SelectionProvider.Stopped += SelectionProviderStopped;
        SelectionProvider.IdleOptionSelected += SelectionProviderIdleOptionSelected;
        SelectionProvider.IsIdleOptionAvailable += SelectionProviderIsIdleOptionAvailable;
        SelectionProvider.ExtensionInstallRequested += SelectionProviderOnExtensionInstallRequested;
    }

    private void DetachSelectionEvents()
    {
        SelectionProvider.Stopped -= SelectionProviderStopped;
        SelectionProvider.IdleOptionSelected -= SelectionProviderIdleOptionSelected;
        SelectionProvider.IsIdleOptionAvailable -= SelectionProviderIsIdleOptionAvailable;
        SelectionProvider.ExtensionInstallRequested -= SelectionProviderOnExtensionInstallRequested;
        // This also removes handlers that AttachSelectionEvents does not add. Removing a handler
        // that is not attached does nothing.
        SelectionProvider.SelectionChanged -= ColumnSelectionChanged;
        SelectionProvider.CvDataUpdated -= CvStatusChanged;
    }

    private void SelectionProviderStopped(object sender, EventArgs e)
    {
        // Handlers are detached on every stop, so each new selection has to attach them again.
        DetachSelectionEvents();
        IsComputerVisionLoading = false;
        SelectionState = DataSelectionState.Idle;
        RefreshCommands();
    }

    protected void RefreshCommands()
    {
        OnPropertyChanged(nameof(IsNextLinkEnabled));
        OnPropertyChanged(nameof(IsNextLinkIndicated));
        OnPropertyChanged(nameof(IsAnyColumnConfirmed));
        OnPropertyChanged(nameof(IsMultiPageScrapingSupported));
    }

    protected void NotifyChanges()
    {
        OnPropertyChanged(nameof(Table));
        OnPropertyChanged(nameof(Entries));
        OnPropertyChanged(nameof(DataPreview));
        OnPropertyChanged(nameof(IsComputerVisionEnabled));
        OnPropertyChanged(nameof(IsComputerVisionLoading));
        OnPropertyChanged(nameof(ComputerVisionErrorMessage));
    }
}
