using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Recorder.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using Resources = UiPath.UIAutomationNext.Activities.Design.Properties.Resources;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Brings an application card's application up for indication: the open window when there is one,
/// else, once the user agrees, the application started from its file (or the name its selector
/// gives) or its page opened in the browser, waited for until its window shows.
/// </summary>
internal class OpenApplicationService : IOpenApplicationService
{
    internal static readonly TimeSpan OpenTimeout = TimeSpan.FromSeconds(30);
    private static readonly TimeSpan PollInterval = TimeSpan.FromMilliseconds(500);

    private readonly IProcessService _processService;
    private readonly ISelectorService _selectorService;
    private readonly IDriverAsyncService _driverAsyncService;
    private readonly IWindowService _windowService;

    public OpenApplicationService(IProcessService processService, ISelectorService selectorService, IDriverApplicationService driverApplicationService,
        IDriverAsyncService driverAsyncService, IWindowService windowService)
    {
        _processService = processService;
        _selectorService = selectorService;
        _driverAsyncService = driverAsyncService;
        _windowService = windowService;
    }

    public async Task<bool> OpenAsync(ITargetApp targetApp, CancellationToken token, bool skipUserConfirmation = false)
    {
        if (targetApp == null)
        {
            return false;
        }

        if (await TryActivateAsync(targetApp, token))
        {
            return true;
        }

        if (!skipUserConfirmation && _windowService?.ShowQuestion(Resources.OpenApplicationQuestion) != true)
        {
            return false;
        }

        if (!Launch(targetApp))
        {
            return false;
        }

        var deadline = DateTime.UtcNow + OpenTimeout;
        while (!token.IsCancellationRequested && DateTime.UtcNow < deadline)
        {
            if (await TryActivateAsync(targetApp, token))
            {
                return true;
            }

            await Task.Delay(PollInterval, token);
        }

        return false;
    }

    /// <summary>
    /// A browser card opens its page; any other starts its file, or the application its selector
    /// names when it has no file.
    /// </summary>
    internal bool Launch(ITargetApp targetApp)
    {
        if (targetApp.BrowserType != NBrowserType.None && !string.IsNullOrWhiteSpace(targetApp.Url))
        {
            return _processService.LaunchProcess(targetApp.Url);
        }

        var filePath = !string.IsNullOrWhiteSpace(targetApp.FilePath)
            ? targetApp.FilePath
            : _selectorService?.GetAppName(targetApp.Selector, removeExtension: false);

        return !string.IsNullOrWhiteSpace(filePath) && _processService.LaunchProcess(filePath, targetApp.Arguments);
    }

    private async Task<bool> TryActivateAsync(ITargetApp targetApp, CancellationToken token)
    {
        try
        {
            // Only looked for, never opened here: opening waits for the user's consent.
            var window = await _driverAsyncService.FindNodeAsync(new FindBySelectorRequest { Selector = targetApp.Selector }, token);
            if (window != null)
            {
                await _driverAsyncService.ToForegroundSafeAsync(window, 0, token);
            }

            return window != null;
        }
        catch (Exception e) when (e is not OperationCanceledException)
        {
            e.Trace();
            return false;
        }
    }
}
