using System;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Exceptions;

/// <summary>
/// A framework-specific execution strategy could not carry out its action; the field execution
/// reports it to telemetry and goes on with an unknown result.
/// </summary>
[Serializable]
internal class FrameworkExecutionException : SemaException
{
    public FrameworkExecutionException(DOMFrameworkType framework)
        : base($"Execution failed for the {framework} framework.")
    {
        Framework = framework;
    }

    public DOMFrameworkType Framework { get; }
}
