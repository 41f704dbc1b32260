namespace UiPath.UIAutomationNext.Logger;

/// <summary>
/// The designers' logger: one writer per level, null when that level is not logged, so callers
/// write with <c>logger.Debug?.Write(...)</c>.
/// </summary>
internal interface IBaseLogger
{
    LogWriter Error { get; }
    LogWriter Warning { get; }
    LogWriter Info { get; }
    LogWriter Debug { get; }
    LogWriter Verbose { get; }
}
