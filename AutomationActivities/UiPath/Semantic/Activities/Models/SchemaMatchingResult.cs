using System;

namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// A matching of two schemas, or the failure that kept it from being made.
/// </summary>
internal class SchemaMatchingResult
{
    public SchemaMatching SchemaMatching { get; init; }

    public Exception Exception { get; init; }
}
