using System;

namespace UiPath.Semantic.Activities.Models;

internal class SchemaHistoryEntryRemovedEventArgs : EventArgs
{
    /// <summary>
    /// The removed entry is identified only by its Id.
    /// </summary>
    public string HistoryEntryId { get; init; }
}
