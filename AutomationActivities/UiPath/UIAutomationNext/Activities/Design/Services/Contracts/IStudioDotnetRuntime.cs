/*
 * Contract that initializes from an untyped workflow design object, reports whether it is
 * supported, and adds environment variables to a process start info.
 */
using System.Diagnostics;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

internal interface IStudioDotnetRuntime
{
    void Initialize(object workflowDesignApi);
    bool IsSupported { get; }

    void AddEnvironmentVariablesTo(ProcessStartInfo processStartInfo);
}
