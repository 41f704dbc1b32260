/*
 * Service that gives access to environment variables, special folder paths and command-line
 * arguments through one replaceable interface, including checks for named arguments and integer
 * argument values.
 */
namespace UiPath.Portable.Shared.Services.Contracts;

interface IEnvironmentProvider : IService
{
    string GetEnvironmentVariable(string variableName);
    string GetEnvironmentVariableForCurrentProcess(string variableName);

    string GetFolderPath(Environment.SpecialFolder folder);
    string[] GetCommandLineArgs();

    bool TryGetIntArgument(string argName, out int argValue);

    bool HasArgument(string argName);
}
