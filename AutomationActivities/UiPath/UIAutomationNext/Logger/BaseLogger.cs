namespace UiPath.UIAutomationNext.Logger;

/// <summary>
/// The designers' logger, on a tagged logger; without one, it writes to the trace at the
/// factory's default level.
/// </summary>
internal class BaseLogger : IBaseLogger
{
    private readonly ITaggedLogger _logger;

    public BaseLogger(ITaggedLogger logger = null)
    {
        _logger = logger ?? new TaggedLoggerFactory().Create(nameof(BaseLogger));
    }

    public LogWriter Error => _logger.Error;
    public LogWriter Warning => _logger.Warning;
    public LogWriter Info => _logger.Info;
    public LogWriter Debug => _logger.Debug;
    public LogWriter Verbose => _logger.Verbose;
}
