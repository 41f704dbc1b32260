/*
 * Backs the designer of a browser-opening activity. On load it binds a library object container
 * view model to the activity's ModelItem and watches property changes to keep the user data folder
 * mode and path consistent. The open-browser button reads each needed setting through TryGetValue,
 * which can fall back to a project setting under the Browser key. It then combines the
 * communication method with the private and new-session choices into browser flags, checks which
 * browser, flag and folder combinations are allowed, and asks the driver browser service to open
 * the browser. A busy flag and a two-second debounce stop repeated clicks from starting
 * overlapping requests.
 */
using System;
using System.Activities;
using System.Activities.Presentation.Model;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using UiPath.Core.Activities.Design.ViewModels;
using UiPath.Core.Activities.Properties;
using UiPath.Shared.Activities;
using UiPath.Shared.Contracts;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.Core.Activities.Design
{
    public partial class OpenPageDesigner
    {
        private readonly UiPath.UIAutomationNext.Contracts.IDriverBrowserService _driverBrowserService;
        private readonly IWindowService _windowService;
        /// <summary>
        /// Holds the time of the last accepted click. It starts as DateTime.MinValue, so the first
        /// click always passes the debounce.
        /// </summary>
        private DateTime _openBrowserTime;
        /// <summary>
        /// Set while a click is being handled; because the handler awaits, another click during
        /// that await would otherwise start a second request.
        /// </summary>
        private bool _isOpenBrowserInProgress;

        public OpenPageDesigner()
        {
            InitializeComponent();
            Loaded += OpenPageDesigner_Loaded;
            _driverBrowserService = ServiceResolver.Instance.Get<UiPath.UIAutomationNext.Contracts.IDriverBrowserService>();
            _windowService = ServiceResolver.Instance.Get<IWindowService>();
        }

        private void OpenPageDesigner_Loaded(object sender, RoutedEventArgs e)
        {
            // Wiring happens on Loaded rather than in the constructor, and binds the container's
            // view model to this designer's ModelItem.
            libraryObjectContainerControl.ViewModel = new OpenPageContainerViewModel(this);
            libraryObjectContainerControl.ViewModel.ModelItem = ModelItem;
            ModelItem.PropertyChanged += OnModelItemPropertyChanged;
        }

        private void OptionsButton_Click(object sender, RoutedEventArgs e)
        {
            OptionsButton.ContextMenu.IsOpen = true;
        }

        private void AddToLibrary_Click(object sender, RoutedEventArgs e)
        {
            libraryObjectContainerControl.ViewModel.AddToLibrary();
        }

        private void Unlink_Click(object sender, RoutedEventArgs e)
        {
            libraryObjectContainerControl.ViewModel.ResetObjectLink();
        }

        private void OnModelItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the two user data folder properties matter here; any other change exits at
            // once.
            var isUserDataFolderModeChanged = e.PropertyName == "UserDataFolderMode";
            var isUserDataFolderPathChanged = e.PropertyName == "UserDataFolderPath";

            if (!isUserDataFolderModeChanged && !isUserDataFolderPathChanged)
                return;

            // Switching the mode to Temporary clears the path. A cleared path cannot trigger the
            // rule below, which needs a non-empty path, so the two rules do not undo each other.
            if (isUserDataFolderModeChanged && ModelItem.GetInArgumentValue<BrowserUserDataFolderMode>("UserDataFolderMode") == BrowserUserDataFolderMode.Temporary)
            {
                ModelItem.SetIfChanged("UserDataFolderPath", (string)null);
                return;
            }

            // Entering a non-empty path while the mode is Temporary switches the mode to
            // SpecificPath, so this handler never leaves a path paired with Temporary.
            if (isUserDataFolderPathChanged && !ModelItem.GetInArgumentValue("UserDataFolderPath", false).IsNullOrEmpty()
                && ModelItem.GetInArgumentValue<BrowserUserDataFolderMode>("UserDataFolderMode") == BrowserUserDataFolderMode.Temporary)
            {
                ModelItem.SetIfChanged("UserDataFolderMode", BrowserUserDataFolderMode.SpecificPath);
            }
        }

        private async void OpenBrowserClick(object sender, RoutedEventArgs e)
        {
            if (_isOpenBrowserInProgress)
            {
                return;
            }
            try
            {
                _isOpenBrowserInProgress = true;
                // Example: a click at 10:00:00.0 is accepted and stamped; a click at 10:00:01.5 is
                // 1.5 s later, under 2 s, and returns without a new stamp. The finally block still
                // clears the busy flag.
                if (DateTime.Now - _openBrowserTime < TimeSpan.FromSeconds(2))
                {
                    return;
                }
                _openBrowserTime = DateTime.Now;

                if (ModelItem == null)
                {
                    return;
                }

                // The checks short-circuit left to right, so the first value that cannot be
                // evaluated shows its warning and stops the chain, giving at most one warning.
                // AutomaticallyDownloadWebDriver passes null, so it is read without a
                // project-setting fallback and fails silently.
                if (!TryGetValue("UserDataFolderMode", "UserDataFolderMode", UiPath_UIAutomationNext.PropertyUserDataFolderMode, out BrowserUserDataFolderMode folderMode)
                    || !TryGetValue("UserDataFolderPath", "UserDataFolderPath", UiPath_UIAutomationNext.PropertyUserDataFolderPath, out string folderPath)
                    || !TryGetValue("BrowserType", "BrowserType", UiPath_UIAutomationNext.PropertyBrowserType, out BrowserType browserType)
                    || !TryGetValue("CommunicationMethod", "CommunicationMethod", Activities.Properties.UiPath_Core_Activities.CommunicationMethod, out CommMethod mode)
                    || !TryGetValue("Private", "Private", Activities.Properties.UiPath_Core_Activities.Private, out bool @private)
                    || !TryGetValue("NewSession", "NewSession", Activities.Properties.UiPath_Core_Activities.NewSession, out bool newSession)
                    || !TryGetValue("AutomaticallyDownloadWebDriver", null, Activities.Properties.UiPath_Core_Activities.AutomaticallyDownloadWebDriver, out bool automaticallyDownloadDriver))
                {
                    return;
                }

                // Communication method values are cast straight to flag bits. Private adds
                // InPrivate, and turning NewSession off adds AttachToCurrentSession.
                var browserFlags = (NBrowserFlags)mode;
                if (@private) browserFlags |= NBrowserFlags.InPrivate;
                if (!newSession) browserFlags |= NBrowserFlags.AttachToCurrentSession;

                var request = new OpenBrowserRequest
                {
                    Url = ModelItem.GetInArgumentValue("Url", false),
                    BrowserType = (NBrowserType)browserType,
                    FolderMode = folderMode,
                    FolderPath = folderPath,
                    BrowserFlags = browserFlags,
                    AutomaticallyDownloadWebDriver = automaticallyDownloadDriver
                };

                // Each check shows its own error; short-circuiting means only the first failing
                // check reports.
                if (!IsCommunicationMethodValid(request) || !IsUserDataFolderModeValid(request))
                    return;

                try
                {
                    // Failures are traced and shown instead of rethrown, since an exception
                    // escaping an async void handler has no caller to catch it.
                    await _driverBrowserService.OpenBrowserAsync(request, CancellationToken.None);
                }
                catch (Exception exception)
                {
                    exception.Trace(TraceEventType.Error);
                    _windowService.ShowError(exception.Message);
                }
            }
            finally
            {
                // Runs on every exit, including the early returns, so the button never stays
                // locked.
                _isOpenBrowserInProgress = false;
            }
        }

        /// <summary>
        /// Reads the property's computed value as InArgument&lt;T&gt;. With no project setting
        /// name, only the argument's own value is tried, and a failure returns false with no
        /// warning. Otherwise the value is evaluated with a fallback to the project setting key
        /// built from "Browser" and that name; if that fails, a warning naming the property is
        /// shown.
        /// </summary>
        private bool TryGetValue<T>(string propertyName, string? projectSettingsProperty, string propertyDisplayName, out T value) where T : struct
        {
            var inArg = ModelItem.Properties[propertyName]?.ComputedValue as InArgument<T>;
            if (projectSettingsProperty == null)
                return inArg.TryGetInArgumentValue(out value);

            if (inArg.TryGetValue(Property.GetKey("Browser", projectSettingsProperty), out value))
                return true;

            _windowService.ShowWarning(string.Format(UiPath_UIAutomationNext.CanNotEvaluateProperty, propertyDisplayName));
            return false;
        }

        /// <summary>
        /// The string overload always uses the project-setting key path and warns on failure, the
        /// same as the generic version when a setting name is given.
        /// </summary>
        private bool TryGetValue(string propertyName, string? projectSettingsProperty, string propertyDisplayName, out string value)
        {
            if (((ModelItem.Properties[propertyName]?.ComputedValue as InArgument<string>).TryGetValue(Property.GetKey("Browser", projectSettingsProperty), out value)))
                return true;

            _windowService.ShowWarning(string.Format(UiPath_UIAutomationNext.CanNotEvaluateProperty, propertyDisplayName));
            return false;
        }

        /// <summary>
        /// The WebDriver flag allows only Firefox, Chrome, Edge or ChromeForTesting, and without
        /// WebDriver, ChromeForTesting is rejected. Example: Edge with WebDriver passes;
        /// ChromeForTesting without it fails with CustomBrowserOnlyByWebDriver.
        /// </summary>
        private bool IsCommunicationMethodValid(UiPath.UIAutomationNext.Contracts.IOpenBrowserRequest request)
        {
            var browserType = request.BrowserType;
            if (request.BrowserFlags.HasFlag(NBrowserFlags.WebDriver))
            {
                if (browserType != NBrowserType.Firefox && browserType != NBrowserType.Chrome && browserType != NBrowserType.Edge && browserType != NBrowserType.ChromeForTesting)
                {
                    _windowService.ShowError(Activities.Properties.UiPath_Core_Activities.WebDriverAvailableError);
                    return false;
                }
            }
            else if (browserType == NBrowserType.ChromeForTesting)
            {
                _windowService.ShowError(Activities.Properties.UiPath_Core_Activities.CustomBrowserOnlyByWebDriver);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only SpecificPath is checked, so any other mode passes. SpecificPath needs Firefox,
        /// Chrome or Edge, and Firefox cannot combine it with WebDriver. Example: Chrome with
        /// WebDriver passes; Firefox with WebDriver fails.
        /// </summary>
        private bool IsUserDataFolderModeValid(UiPath.UIAutomationNext.Contracts.IOpenBrowserRequest request)
        {
            if (request.FolderMode != UiPath.UIAutomationNext.Enums.BrowserUserDataFolderMode.SpecificPath)
                return true;

            var browserType = request.BrowserType;
            if (browserType != NBrowserType.Firefox && browserType != NBrowserType.Chrome && browserType != NBrowserType.Edge)
            {
                _windowService.ShowError(Activities.Properties.UiPath_Core_Activities.BrowserUserDataNotSupported);
                return false;
            }

            if (request.BrowserFlags.HasFlag(NBrowserFlags.WebDriver) && request.BrowserType == NBrowserType.Firefox)
            {
                _windowService.ShowError(Activities.Properties.UiPath_Core_Activities.FirefoxWebDriverUserDataNotSupported);
                return false;
            }

            return true;
        }
    }
}
