using System.Collections.Generic;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// Asks the semantic service which of the candidate texts means the same as the text to match.
/// </summary>
internal record SemanticServiceRequest
{
    public IReadOnlyCollection<string> Candidates { get; init; }

    public string ToMatch { get; init; }

    public SemanticServiceElementType Type { get; init; }

    public IReadOnlyDictionary<string, string> Headers { get; init; }
}
