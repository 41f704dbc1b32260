using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services;

/// <summary>
/// Logs every exception it is handed; a shown one is also reported to the user, where a window
/// service is there to show it.
/// </summary>
internal class ExceptionService : IExceptionService
{
    private readonly ITaggedLogger _logger;
    private readonly IWindowService _windowService;

    public ExceptionService(ITaggedLoggerFactory loggerFactory, IWindowService windowService)
    {
        _logger = loggerFactory?.Create<ExceptionService>();
        _windowService = windowService;
    }

    public void ProcessException(Exception ex, bool showException = true)
    {
        _logger?.Error?.Write(ex.ToString());
        if (showException)
        {
            _windowService?.ShowError(ex.Message);
        }
    }
}
