/*
 * Logging levels, from Off up to the most detailed, Verbose.
 */
namespace UiPath.Driver.Shared.Logger;

enum LogLevel
{
    Off,
    Error,
    Warning,
    Info,
    Debug,
    Verbose,
}
