/*
 * Hosts a WebView2 browser inside a WPF user control, serves it an embedded HTML page and relays
 * messages between the page and an in-process port. The constructor binds the view model, connects
 * the port to the given channel, and starts initialization without awaiting it. Initialization
 * configures the browser, answers requests to a fixed host from manifest resources, and navigates
 * to index.html. On each DOMContentLoaded the helper scripts are injected, after an offline flag
 * script when offline, and the first success or failure is recorded for
 * WaitForInitializationAsync. Outgoing port messages are posted to the page on the UI thread, and
 * page messages are passed back into the port.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ScriptHelpers;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Controls;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Controls.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.WebUI.Port;

namespace UiPath.UIAutomationNext.Activities.Design.WebView
{
    /// <summary>
    /// Interaction logic for WebViewSelectionControl.xaml
    /// </summary>
    internal partial class WebViewSelectionControl : UserControl, ISelectionHelperControl, ISelectionControl, IAsyncInitialized, IWebViewSelectionControl
    {
        private readonly IControlViewModel _viewModel;
        private readonly InProcessPort _port;
        private readonly ITaggedLoggerFactory _loggerFactory;
        private readonly ITaggedLogger _log;
        private readonly Task _initializationTask;
        /// <summary>
        /// Set once by the first DOMContentLoaded injection or by a failure; the Try* setters make
        /// later reloads or errors no-ops instead of throwing.
        /// </summary>
        private readonly TaskCompletionSource<bool> _domContentLoadedTcs = new TaskCompletionSource<bool>();
        private readonly bool _isOffline;
        private readonly bool _isFullscreen;

        public WebViewSelectionControl(IControlViewModel viewModel, ICommunicationChannel channel, bool isOffline, bool isFullscreen, ITaggedLoggerFactory loggerFactory)
        {
            _viewModel = viewModel;
            viewModel.Control = this;
            DataContext = viewModel;
            _isOffline = isOffline;
            _isFullscreen = isFullscreen;
            _loggerFactory = loggerFactory;
            _log = loggerFactory.Create<WebViewSelectionControl>();
            // The port is created here because InitializeAsync later subscribes OnSendWebMessage
            // to its OnSendRaw event.
            _port = InitializeCommunication(channel);
            InitializeComponent();
            // Not awaited; callers wait through WaitForInitializationAsync.
            _initializationTask = InitializeAsync();
        }

        public Task WaitForInitializationAsync()
        {
            // Completes only after both core setup and the first DOMContentLoaded script
            // injection; if either path logs an error instead, the DOM task is faulted with it so
            // callers observe the failure.
            return Task.WhenAll(_initializationTask, _domContentLoadedTcs.Task);
        }

        public int GetProcessId()
        {
            // CoreWebView2 only exists once EnsureCoreWebView2Async has finished, so call this
            // after initialization. The unsigned browser process id is cast to int.
            return (int)WebView.CoreWebView2.BrowserProcessId;
        }

        private InProcessPort InitializeCommunication(ICommunicationChannel channel)
        {
            InProcessPort port = new InProcessPort(_loggerFactory.Create<InProcessPort>());
            CommunicationChannel.ConnectToPort(channel, port, _loggerFactory.Create<InProcessPort>());
            return port;
        }

        /// <summary>
        /// Runs from the constructor and is never awaited there, so failures are logged and
        /// passed to WaitForInitializationAsync through the DOM completion source.
        /// </summary>
        private async Task InitializeAsync()
        {
            try
            {
                // Creation properties are read when the WebView2 environment is created, so they
                // must be assigned before EnsureCoreWebView2Async.
                WebView.CreationProperties = new CoreWebView2CreationProperties
                {
                    AdditionalBrowserArguments = "--enable-features=msWebView2EnableDraggableRegions"
                };

                await WebView.EnsureCoreWebView2Async();

                var coreWebView = WebView.CoreWebView2;
                coreWebView.Settings.IsZoomControlEnabled = false;
                coreWebView.Settings.AreDefaultContextMenusEnabled = false;
                coreWebView.Settings.AreDevToolsEnabled = false;
                // Both handlers are attached before Navigate, so the first page load's messages
                // and DOMContentLoaded are not missed.
                coreWebView.WebMessageReceived += OnWebMessageReceived;
                coreWebView.DOMContentLoaded += CoreWebView2_DOMContentLoaded;

                // The wildcard URL routes every request to the virtual host, in any resource
                // context, through CoreWebView2_WebResourceRequested.
                coreWebView.AddWebResourceRequestedFilter(GetResourceUrl("*"), CoreWebView2WebResourceContext.All);
                coreWebView.WebResourceRequested += CoreWebView2_WebResourceRequested;

                // Subscribed only after the core exists, because OnSendWebMessage posts through
                // CoreWebView2.
                _port.OnSendRaw += OnSendWebMessage;

                coreWebView.Navigate(GetResourceUrl("index.html"));
            }
            catch (Exception ex)
            {
                _log.Error(ex);
                // The exception is swallowed here, so _initializationTask itself completes
                // successfully; the DOM completion source is what carries the failure.
                _domContentLoadedTcs.TrySetException(ex);
            }
        }

        private void CoreWebView2_WebResourceRequested(object sender, CoreWebView2WebResourceRequestedEventArgs e)
        {
            var uri = new Uri(e.Request.Uri);
            var fileName = uri.Segments.Last();
            var asm = Assembly.GetExecutingAssembly();
            // SingleOrDefault throws if more than one resource name matches.
            var resource = asm.GetManifestResourceNames().SingleOrDefault(r => r.StartsWith("UiPath.UIAutomationNext.Activities.Design") && r.EndsWith(fileName, StringComparison.OrdinalIgnoreCase));
            if (resource is null)
            {
                // An empty response with status 400 is returned when no resource matches.
                e.Response = WebView.CoreWebView2.Environment.CreateWebResourceResponse(null, 400, "Not Found", string.Empty);
                return;
            }
            var stream = asm.GetManifestResourceStream(resource);
            e.Response = WebView.CoreWebView2.Environment.CreateWebResourceResponse(stream, 200, "OK", "Content-Type: text/html; charset=utf-8");
        }

        /// <summary>
        /// Runs on every DOMContentLoaded, so scripts are injected again after each navigation; as
        /// an async void handler it catches everything itself.
        /// </summary>
        private async void CoreWebView2_DOMContentLoaded(object sender, CoreWebView2DOMContentLoadedEventArgs e)
        {
            try
            {
                if (_isOffline)
                {
                    // Runs before the helper bundle is injected, so the offline flag is already
                    // set on window when the bundle executes.
                    await SetupOfflineEditor();
                }

                var scriptProvider = new EmbeddedResourcesScriptsProvider(_loggerFactory.Create<EmbeddedResourcesScriptsProvider>());
                var script = scriptProvider.GetHelperScriptsBundle();
                await WebView.CoreWebView2.ExecuteScriptAsync(script);

                var webviewScript = scriptProvider.GetWebViewHostScript();
                await WebView.CoreWebView2.ExecuteScriptAsync(webviewScript);
                _domContentLoadedTcs.TrySetResult(true);
            }
            catch (Exception ex)
            {
                _log.Error(ex);
                _domContentLoadedTcs.TrySetException(ex);
            }
        }

        private async ValueTask OnSendWebMessage(string json)
        {
            _log.Verbose?.Write(json);
            // The port may raise OnSendRaw off the UI thread, and CoreWebView2 must be used on the
            // thread that owns the control, so other callers are marshalled through the
            // dispatcher.
            if (Dispatcher.CheckAccess())
            {
                WebView.CoreWebView2.PostWebMessageAsString(json);
            }
            else
            {
                await Dispatcher.InvokeAsync(() => WebView.CoreWebView2.PostWebMessageAsString(json));
            }
        }

        private void OnWebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            _log.Verbose?.Write(e.WebMessageAsJson);
            // The page message is handed to the port as its JSON text, unchanged.
            _port?.Receive(e.WebMessageAsJson);
        }

        private Task SetupOfflineEditor()
        {
            // Sets a global offline flag on window and appends a uipath-selection-helper element
            // to the document body.
            string script = "window.UIPATH_UIA_SELECTION_IS_OFFLINE = true;\r\nconst el = document.createElement('uipath-selection-helper');\r\ndocument.body.appendChild(el);";
            return WebView.CoreWebView2.ExecuteScriptAsync(script);
        }

        public void MouseClick(MouseInputEventArgs args)
        {
        }

        private static string GetResourceUrl(string relativeUrl)
        {
            // Both the request filter and the navigation target are built here, so they share one
            // host and the filter always matches the page.
            return "http://uipath.uia.resources.host/" + relativeUrl;
        }
    }
}
