/*
 * Exposes a Config with debug and execution-cache flags, plus merging it with a JSON string and
 * refreshing it.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IConfigService
{
    bool IsDebugModeEnabled { get; }

    bool IsExecutionCacheEnabled { get; }

    Config Get();

    Config MergeWith(string jsonConfig);

    void Refresh();
}
