/*
 * OAuth local-server code receiver that shows a consent window and then opens Google's sign-in URL
 * as a new tab in a given browser. While the tab is open, a background watch polls it every
 * second. If the browser is no longer live, or 120 seconds pass, the watch invokes the callback
 * set by Attach, so Attach should be called before sign-in starts. CloseTabAsync sets a flag that
 * stops the watch, then closes the tab.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Services.GoogleSheets.Services
{
    internal class GoogleServerCodeReceiver : Google.Apis.Auth.OAuth2.LocalServerCodeReceiver
    {
        /// <summary>
        /// Upper limit for the watch; after this the sign-in is reported as cancelled even if the
        /// tab is still open.
        /// </summary>
        private const int WaitForUserOptionTimeoutInSeconds = 120;

        private readonly IDriverBrowserService _driverBrowserService;
        private readonly IGoogleSheetsUserConsentService _userConsentService;
        private readonly IUiNodeX _targetBrowser;

        /// <summary>
        /// Tab opened by OpenBrowser; both the watch and CloseTabAsync read it.
        /// </summary>
        private IUiNodeX _openedTab;
        /// <summary>
        /// Written by CloseTabAsync and read by the background watch.
        /// </summary>
        private bool _tabClosed;
        private Action _onOperationCancelled;

        public GoogleServerCodeReceiver(IUiNodeX targetBrowser, IDriverBrowserService driverBrowserService, IGoogleSheetsUserConsentService userConsentService)
        {
            _targetBrowser = targetBrowser;
            _driverBrowserService = driverBrowserService;
            _userConsentService = userConsentService;
        }

        public void Attach(Action onOperationCancelled)
        {
            _onOperationCancelled = onOperationCancelled;
        }

        public async Task CloseTabAsync()
        {
            if (_openedTab == null)
            {
                return;
            }

            try
            {
                // Set before closing, even if the close then fails, so the watch returns quietly
                // instead of reporting the closed tab as a cancellation.
                _tabClosed = true;
                await _driverBrowserService.CloseTabAsync(_openedTab, default);
            }
            catch (Exception ex)
            {
                ex.Trace(TraceEventType.Error);
            }
        }

        protected override bool OpenBrowser(string url)
        {
            // If the user declines in the consent window, no tab is opened and false is returned.
            if (!_userConsentService.ShowSignInWithGoogleWindow())
            {
                return false;
            }

            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                // Opening the tab through the driver is only done on Windows; other platforms get
                // an exception.
                throw new InvalidOperationException();
            }

            _openedTab = _driverBrowserService.OpenTab(_targetBrowser, url);
            if (_openedTab != null)
            {
                StartWatch();
            }

            return _openedTab != null;
        }

        private void StartWatch()
        {
            // Local clock is used; the start is captured before the task runs, so queuing delay
            // counts toward the timeout.
            var startTime = DateTime.Now;
            Task.Run(async () =>
            {
                var timeout = TimeSpan.FromSeconds(WaitForUserOptionTimeoutInSeconds);
                while (DateTime.Now - startTime < timeout)
                {
                    if (_tabClosed)
                    {
                        return;
                    }

                    if (!_driverBrowserService.IsBrowserLive(_openedTab))
                    {
                        _onOperationCancelled?.Invoke();
                        return;
                    }

                    await Task.Delay(1000);
                }

                // Reached only when the timeout elapsed without the tab being closed or the
                // browser going away.
                _onOperationCancelled?.Invoke();
            });
        }
    }
}
