/*
 * Pairs a serialized DOM string with a map from integer keys to candidates.
 */
using System.Collections.Generic;

namespace UiPath.UIAutomationNext.Activities.Services.Contracts;

internal record DOMStringifyResponse<T>
{
    public string? Dom { get; init; }

    public required IReadOnlyDictionary<int, T>? CandidatesMapping { get; init; }
}
