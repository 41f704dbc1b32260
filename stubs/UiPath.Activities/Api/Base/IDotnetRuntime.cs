// Stand-in for the host API's custom .NET runtime, whose environment variables a started process takes.
using System.Diagnostics;

namespace UiPath.Activities.Api.Base
{
    public interface IDotnetRuntime
    {
        IReadOnlyDictionary<string, string> EnvironmentVariables { get; }

        void AddEnvironmentVariablesTo(ProcessStartInfo processStartInfo);
    }
}
