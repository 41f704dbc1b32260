using System;

namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// Carries an entry added to the schema history and its index.
/// </summary>
internal class SchemaHistoryEntryAddedEventArgs : EventArgs
{
    public int Index { get; init; }

    public SchemaHistoryEntry Entry { get; init; }
}
