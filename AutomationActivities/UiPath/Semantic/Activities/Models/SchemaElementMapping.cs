namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// Record for Mapping elements.
/// </summary>
internal record SchemaElementMapping
{
    /// <summary>The source name of the element to be transformed.</summary>
    public string? Source { get; init; }

    /// <summary>The C# transformation to be applied. Like Left trim, right trim, replace.</summary>
    public string? Transformation { get; init; }

    /// <summary>The name of the target element that the <see cref="Source"/> will be transformed into.</summary>
    public string Target { get; init; }

    /// <summary>Specific date format.</summary>
    public string? DateFormat { get; init; }

    /// <summary>It is possible to compute a "potential" mapping, but for the user to explicitly disable it.</summary>
    public bool IsDisabled { get; init; }

    /// <summary>The query used for data extraction.</summary>
    public string? Query { get; init; }
}
