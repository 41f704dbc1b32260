/*
 * Keeps a capacity-bounded, most-recent-first list of schema history entries and persists it as
 * one metadata file plus one data file per entry. The constructor loads the metadata and drops
 * entries whose data files are gone. Schemas are read from disk lazily, on the first
 * IndicateEntryAsync for an entry. Every insertion and removal goes through InsertEntry and
 * RemoveEntry, so EntryAdded and EntryRemoved fire for each list change. Entries whose
 * asynchronous schema is still loading are written to disk only once OnSchemaLoaded runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.Semantic.Activities.Services;

internal class SchemaHistoryProvider : ISchemaHistoryProvider
{
    /// <summary>
    /// Used when the caller passes no capacity.
    /// </summary>
    private const int DefaultCapacity = 10;
    /// <summary>
    /// Index 0 holds the newest entry.
    /// </summary>
    private List<SchemaHistoryEntry> _history;

    private readonly IPersistenceService _persistenceService;
    private readonly IApplicationIconProvider _applicationIconProvider;
    private readonly ITaggedLogger _logger;
    private readonly IFileSystemService _fileSystemService;
    private readonly ISemanticTelemetryService _telemetryService;

    public SchemaHistoryProvider(
        IPersistenceService persistenceService,
        IApplicationIconProvider applicationIconProvider,
        ITaggedLoggerFactory loggerFactory,
        IFileSystemService fileSystemService,
        ISemanticTelemetryService telemetryService,
        int capacity = DefaultCapacity)
    {
        _persistenceService = persistenceService;
        _applicationIconProvider = applicationIconProvider;
        _logger = loggerFactory.Create<SchemaHistoryProvider>();
        _fileSystemService = fileSystemService;
        _telemetryService = telemetryService;

        // Zero or a negative capacity throws before any history is loaded.
        if (capacity <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(capacity));
        }

        Capacity = capacity;
        // LoadHistory also assigns _history itself, so the metadata save it may start already sees
        // the filtered list.
        _history = LoadHistory();
    }

    public event EventHandler<SchemaHistoryEntryAddedEventArgs> EntryAdded;
    public event EventHandler<SchemaHistoryEntryRemovedEventArgs> EntryRemoved;

    public int Capacity { get; init; }
    /// <summary>
    /// Returns the live list itself, so readers see later changes.
    /// </summary>
    public IReadOnlyCollection<SchemaHistoryEntry> History => _history;

    public async Task PrependAsync(ISchemaContext schemaContext)
    {
        if (schemaContext == null)
        {
            _logger.Warning?.Write("Tried to add null schema context to history");
            throw new ArgumentNullException(nameof(schemaContext));
        }

        // Duplicates are matched on IndicateData.Id, not on the entry Id; a match is replaced at
        // its current position and not moved to the front.
        var existingEntry = _history.FirstOrDefault(x => x.IndicateData.Id == schemaContext.IndicateData.Id);

        if (existingEntry != null)
        {
            await UpdateEntryAsync(existingEntry.Id, schemaContext);
            return;
        }

        // Only a full history evicts, and it evicts the oldest entry. With capacity 10 and 10
        // entries, index 9 is removed, its data file deleted and metadata re-saved, while the new
        // entry is added at 0.
        var cleanupTask = _history.Count != Capacity
            ? Task.CompletedTask
            : RemoveEntryAsync(_history.Count - 1);

        var entry = new SchemaHistoryEntry(schemaContext, null);

        await Task.WhenAll(cleanupTask, AddEntryAsync(0, entry));
    }

    public SchemaHistoryEntry GetEntry(string id)
    {
        return _history[GetEntryIndex(id)];
    }

    public async Task<IndicateElementData> IndicateEntryAsync(string id)
    {
        var index = GetEntryIndex(id);
        var entry = _history[index];
        // A null SchemaContext means the entry came from metadata and was not read yet;
        // LoadEntryAsync either fills it or throws NoSchemaException.
        if (entry.SchemaContext == null)
        {
            await LoadEntryAsync(entry);
        }

        var data = entry.IndicateData;

        // Writes the history ID onto the entry's own IndicateData object, not onto a copy.
        data.HistoryEntryId = id;

        return data;
    }

    public Task UpdateEntryAsync(string id, ISchemaContext schemaContext)
    {
        if (schemaContext == null)
        {
            _logger.Warning?.Write($"Tried to replace entry with ID {id} with null schema context");
            throw new ArgumentNullException(nameof(schemaContext));
        }

        var index = GetEntryIndex(id);
        var existingEntry = _history[index];

        // The removal from the list happens synchronously here, so the add below inserts into the
        // freed slot; the old data file is deleted and the new one saved unless its schema is
        // still loading.
        var removeTask = RemoveEntryAsync(index);
        // Reuses the old Id so EntryRemoved and EntryAdded refer to the same entry.
        var newEntry = new SchemaHistoryEntry(schemaContext, null) { Id = existingEntry.Id };

        // Insert to the same index as the previous entry. This will update the window
        // position of the entry.
        var addTask = AddEntryAsync(index, newEntry);

        return Task.WhenAll(removeTask, addTask);
    }

    public Task PromoteHistoryEntry(string id)
    {
        var index = GetEntryIndex(id);

        // The newest entry needs no move and no metadata write.
        if (index == 0)
        {
            return Task.CompletedTask;
        }

        var entryToPromote = _history[index];

        // Only the order changes: data files stay as they are and only the metadata is rewritten.
        RemoveEntry(index);
        InsertEntry(0, entryToPromote);

        return SaveHistoryMetadataAsync();
    }

    private async Task<Schema> TryLoadSchemaAsync(string filePath)
    {
        Schema schema = null;

        try
        {
            schema = await _persistenceService.GetSchemaHistoryDataAsync(filePath);
            // A null result is thrown here so it reaches the same telemetry report as read errors;
            // callers only see a null schema.
            if (schema == null)
            {
                // control flow, not an exception
                throw new NoSchemaException("Could not read file. File may not exist.");
            }
        }
        catch (Exception exc)
        {
            _telemetryService.SendExceptionAsync(exc).DoNotAwait();
        }

        return schema;
    }

    /// <summary>
    /// Returns false both when reading throws and when it yields null.
    /// </summary>
    private bool TryLoadMetadata(out SchemaHistoryEntry[] entries)
    {
        entries = null;
        try
        {
            entries = _persistenceService.GetSchemaHistoryMetadata();
        }
        catch (Exception exc)
        {
            _telemetryService.SendExceptionAsync(exc).DoNotAwait();
        }

        return entries != null;
    }

    /// <summary>
    /// On failure the entry is removed without waiting, which deletes its file and rewrites
    /// metadata, and the exception is then thrown to the caller.
    /// </summary>
    private async Task LoadEntryAsync(SchemaHistoryEntry entry)
    {
        var schema = await TryLoadSchemaAsync(entry.FilePath);
        if (schema == null)
        {
            // schema isn't loaded, remove the entry as it's not usable
            RemoveEntryAsync(GetEntryIndex(entry.Id)).DoNotAwait();

            // it will cause item in the history combobox to not be available
            // until it is properly loaded
            throw new NoSchemaException(UiPath_UIAutomationNext.FailedToLoadSchemaFromHistory);
        }

        // schema was passed an outdated IE from serialized advanced idx; override it
        // with a schema history entry one as those are serialized seperately
        schema.IndicateElementData = entry.IndicateData;

        entry.SchemaContext = SchemaContext.From(schema.IndicateElementData, schema);
        // Marks the context as read from disk rather than created in this session.
        entry.IsSchemaFromDisk = true;
    }

    private int GetEntryIndex(string id)
    {
        // Returns -1 when no entry has the given ID, which is turned into an ArgumentException
        // below.
        var index = _history.IndexOf(x => x.Id == id);

        if (index == -1)
        {
            _logger.Error?.Write($"History entry with ID {id} does not exist");
            throw new ArgumentException("Provided history entry ID does not exist");
        }

        return index;
    }

    private Task SaveHistoryMetadataAsync()
    {
        // Only entries marked IsCommited are written to metadata.
        return _persistenceService.SaveSchemaHistoryMetadataAsync(_history.Where(x => x.IsCommited).ToArray()!);
    }

    // This event is only for saving schemas that were selected in the ChangeSchema dialog
    // and were still being loaded during that selection
    private void OnSchemaLoaded(object sender, EventArgs eventArgs)
    {
        // The sender is the AsyncSchemaContext whose loading state changed, matched to its entry
        // by reference.
        var entry = _history.FirstOrDefault(x => x.SchemaContext == sender);

        // discard all errors, non-critical and asynchronous
        SaveHistoryEntryAsync(entry).DoNotAwait();
    }

    private void InsertEntry(int index, SchemaHistoryEntry entry)
    {
        // All list mutations pass through here or RemoveEntry, so subscribers stay in step with
        // the list.
        _history.Insert(index, entry);

        EntryAdded?.Invoke(this, new SchemaHistoryEntryAddedEventArgs
        {
            Index = index,
            Entry = entry
        });
    }

    private void RemoveEntry(int index)
    {
        // The ID is read before removal because the event carries only the ID.
        var entryId = _history[index].Id;
        _history.RemoveAt(index);

        EntryRemoved?.Invoke(this, new SchemaHistoryEntryRemovedEventArgs
        {
            HistoryEntryId = entryId
        });
    }

    // Saving scheme context data to a file
    private async Task SaveHistoryEntryAsync(SchemaHistoryEntry historyEntry)
    {
        // The path returned by the save is stored before the metadata write, so the metadata
        // points at the new file.
        historyEntry.FilePath = await _persistenceService.SaveSchemaHistoryDataAsync(historyEntry.SchemaContext.Schema);
        await SaveHistoryMetadataAsync();
    }

    private async Task<SchemaHistoryEntry> AddEntryAsync(int index, SchemaHistoryEntry entry)
    {
        var indicateData = entry.IndicateData;

        // The icon is fetched only when missing and awaited before insertion, so the entry appears
        // with its icon set.
        if (indicateData.IconBase64 == null)
        {
            indicateData.IconBase64 = await _applicationIconProvider.GetIconBase64Async(indicateData);
        }

        InsertEntry(index, entry);

        // A schema still loading is saved later by OnSchemaLoaded; any other schema is saved now.
        if (entry.SchemaContext is AsyncSchemaContext { IsLoaded: false } asyncSchemaContext)
        {
            asyncSchemaContext.IsLoadingChanged += OnSchemaLoaded;
        }
        else
        {
            await SaveHistoryEntryAsync(entry);
        }

        return entry;
    }

    private Task RemoveEntryAsync(int index)
    {
        var entry = _history[index];
        // The path is taken before the entry leaves the list; the file delete and the metadata
        // save then run concurrently.
        var filePath = entry.FilePath;

        if (entry.SchemaContext is AsyncSchemaContext { IsLoaded: false } asyncSchemaContext)
        {
            // Unsubscribing stops a later load from saving an entry that is no longer in the
            // history.
            asyncSchemaContext.IsLoadingChanged -= OnSchemaLoaded;
        }

        RemoveEntry(index);

        return Task.WhenAll(
            _persistenceService.DeleteSchemaHistoryDataAsync(filePath),
            SaveHistoryMetadataAsync());
    }

    private List<SchemaHistoryEntry> LoadHistory()
    {
        // if loading the metadata file went wrong, we will delete it and
        // create a fresh, empty one to not have errors later from setting new
        // entries
        if (!TryLoadMetadata(out var entries))
        {
            _persistenceService.DeleteSchemaHistory();
            return new List<SchemaHistoryEntry>();
        }

        // Entries whose data file is missing are dropped; for example, 5 entries with 2 missing
        // files leave 3, and the differing count triggers a metadata rewrite.
        _history = new List<SchemaHistoryEntry>(entries.Where(x => _fileSystemService.FileExists(x.FilePath)));

        // update metadata file if some entries were cleared because file
        // they pointed to was deleted
        if (entries.Length != _history.Count)
        {
            SaveHistoryMetadataAsync().DoNotAwait();
        }

        return _history;
    }
}
