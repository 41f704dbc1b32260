using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Makes the scopes that show a wait message while a long operation runs.
/// </summary>
internal class LoadingService : ILoadingService
{
    private readonly IWindowService _windowService;

    public LoadingService(IWindowService windowService)
    {
        _windowService = windowService;
    }

    public ILoadingScope CreateScope() => new LoadingScope(_windowService);
}
