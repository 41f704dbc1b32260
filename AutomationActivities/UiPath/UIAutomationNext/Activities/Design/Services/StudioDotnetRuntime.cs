/*
 * Captures Studio's .NET runtime object from a workflow design API and copies its environment
 * variables into ProcessStartInfo objects before processes start. Initialize must run first. Until
 * it receives an IWorkflowDesignApi, IsSupported stays false and AddEnvironmentVariablesTo does
 * nothing.
 */
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using UiPath.Activities.Api.Base;
using UiPath.Studio.Activities.Api;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Service to manage custom .NET runtimes.
/// </summary>
internal class StudioDotnetRuntime : IStudioDotnetRuntime
{
    private readonly ITaggedLogger _logger;

    /// <summary>
    /// Held as object and cast to IDotnetRuntime only inside the non-inlined helper.
    /// </summary>
    private object _dotnetRuntime;

    public StudioDotnetRuntime(ITaggedLoggerFactory loggerFactory)
    {
        _logger = loggerFactory.Create<StudioDotnetRuntime>();
    }

    public bool IsSupported => _dotnetRuntime != null;

    /// <summary>
    /// Initializes the service using the <see cref="IWorkflowDesignApi"/> service provided by Studio.
    /// </summary>
    public void Initialize(object workflowDesignApi)
    {
        // Any other input, including null, returns early and leaves any earlier runtime unchanged.
        if (workflowDesignApi is not IWorkflowDesignApi workflowDesignApiService)
        {
            return;
        }

        _dotnetRuntime = workflowDesignApiService.DotnetRuntime;

        // When Debug is null, the null-conditional call skips building the joined Key=Value
        // string.
        _logger.Debug?.Write($"Initialized using: {string.Join(", ", workflowDesignApiService.DotnetRuntime.EnvironmentVariables.Select(x => $"{x.Key}={x.Value}"))}");
    }

    public void AddEnvironmentVariablesTo(ProcessStartInfo processStartInfo)
    {
        if (!IsSupported)
        {
            return;
        }

        AddEnvironmentVariablesUnsafe(processStartInfo);
    }

    /// <summary>
    /// NoInlining keeps the IDotnetRuntime cast in its own method, which is compiled only when
    /// called after the IsSupported check.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void AddEnvironmentVariablesUnsafe(ProcessStartInfo processStartInfo)
    {
        ((IDotnetRuntime)_dotnetRuntime).AddEnvironmentVariablesTo(processStartInfo);
    }
}
