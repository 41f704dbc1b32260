using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Services;

/// <summary>
/// Monitoring starts in the constructor and stops in Dispose, and only if the start succeeded.
/// </summary>
internal class WebRequestsMonitorScope : IDisposable
{
    // Timer for debouncing web request checks
    private const int WEB_MONITOR_DEBOUNCE_TIMER_MS           = 100;
    // Debounce interval after web request check to catch requests that are still starting
    private const int DEBOUNCE_ON_WEBREQUEST_CHECK_MS         = 50;

    private readonly IDriverBrowserService _driverBrowserService;
    private readonly IUiNodeX? _nodeX;

    public WebRequestsMonitorScope(
        IDriverBrowserService driverBrowserService,
        IUiNodeX nodeX
    )
    {
        _driverBrowserService = driverBrowserService;
        // _nodeX stays null when starting fails, so every check reports no requests in flight.
        if (_driverBrowserService.StartWebRequestMonitoring(nodeX))
        {
            _nodeX = nodeX;
        }
    }

    public bool IsMonitoringSupported => _nodeX is not null;

    public bool HasAnyWebRequestsInFlight()
    {
        if (!IsMonitoringSupported)
        {
            return false;
        }

        return _driverBrowserService.HasAnyWebRequestsInFlight(_nodeX!);
    }


    /// <summary>
    /// Will wait until there are no web requests in flight to the browser
    /// </summary>
    public async Task WaitForRequests(CancellationToken token, int delayBetweenChecksInMs = -1)
    {
        // Quick check before proceeding.
        await Task.Delay(DEBOUNCE_ON_WEBREQUEST_CHECK_MS, token);

        if (!HasAnyWebRequestsInFlight())
        {
            return;
        }

        // Any negative value selects the 100 ms default; 0 is used as given.
        var delay = delayBetweenChecksInMs < 0 ? WEB_MONITOR_DEBOUNCE_TIMER_MS : delayBetweenChecksInMs;
        // Task.Delay with this token throws on cancellation, so cancelling usually ends the wait
        // with an exception rather than a normal return.
        while (!token.IsCancellationRequested)
        {
            await Task.Delay(delay, token);

            if (token.IsCancellationRequested)
                break;

            if (!HasAnyWebRequestsInFlight())
            {
                // We don't know if an activity will trigger a new web request or not,
                //  so we have to wait and double-check that there are no web requests in flight
                await Task.Delay(DEBOUNCE_ON_WEBREQUEST_CHECK_MS, token);
                if (!HasAnyWebRequestsInFlight() || token.IsCancellationRequested)
                {
                    break;
                }

                // If we hit this code, it means that we had a second request waiting to be initiated
                // In this case, we should not exit the loop yet and continue waiting until the requests
                // are completed.
            }
        }
    }

    public void Dispose()
    {
        if (!IsMonitoringSupported)
        {
            return;
        }

        // Only reached when monitoring actually started, so each start is paired with exactly one
        // stop.
        _driverBrowserService.StopWebRequestMonitoring(_nodeX!);
    }
}
