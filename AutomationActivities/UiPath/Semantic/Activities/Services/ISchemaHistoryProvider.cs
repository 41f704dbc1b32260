/*
 * Schema history store. It offers a read-only history with added and removed events, prepends new
 * schema contexts, and looks up, updates and promotes entries by id. It can also re-indicate an
 * entry to get its IndicateElementData.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services;

internal interface ISchemaHistoryProvider
{
    event EventHandler<SchemaHistoryEntryAddedEventArgs> EntryAdded;

    event EventHandler<SchemaHistoryEntryRemovedEventArgs> EntryRemoved;

    IReadOnlyCollection<SchemaHistoryEntry> History { get; }

    Task PrependAsync(ISchemaContext schemaContext);

    SchemaHistoryEntry GetEntry(string id);

    Task<IndicateElementData> IndicateEntryAsync(string id);

    Task UpdateEntryAsync(string id, ISchemaContext schemaContext);

    Task PromoteHistoryEntry(string id);
}
