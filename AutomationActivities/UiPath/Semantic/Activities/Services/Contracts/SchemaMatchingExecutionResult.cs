using UiPath.Semantic.Activities.Enums;

using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

/// <summary>
/// A matching of two schemas as it was carried out on the target, and how that went.
/// </summary>
internal class SchemaMatchingExecutionResult
{
    public SchemaMatching SchemaMatching { get; init; }

    public SchemaExecutionResultCode ResultCode { get; init; }
}
