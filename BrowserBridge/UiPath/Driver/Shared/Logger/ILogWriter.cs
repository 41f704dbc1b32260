/*
 * Contract for a sink that writes each log entry.
 */
namespace UiPath.Driver.Shared.Logger;

interface ILogWriter
{
    void WriteLog(LogEntry entry);
}
