/*
 * Asks the user whether to indicate a next-page link and, on Yes, runs an element selection
 * against the application named by the given NApplicationCard. During selection the window is
 * moved off-screen and cannot be closed. When selection finishes it stores the chosen target, if
 * any, in NextLink and closes with DialogResult true. The application descriptor is resolved for
 * the scraping activity type, and the selection is limited to one target element and closes on its
 * own.
 */
using System;
using System.Activities.Presentation.Model;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Recorder;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.Shared.Recorder.Main;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Design.Windows
{
    /// <summary>
    /// Interaction logic for IndicateNextLinkWindow.xaml
    /// </summary>
    internal partial class IndicateNextLinkWindow : Window
    {
        /// <summary>
        /// Both services are resolved once, when the class is first used, and are shared by every
        /// instance.
        /// </summary>
        private static readonly IWindowService s_windowService = ServiceResolver.Instance.Get<IWindowService>();

        private static readonly IUISelectionService s_uiSelectionService = ServiceResolver.Instance.Get<IUISelectionService>();

        private readonly NApplicationCard _appCard;
        private readonly ModelItem _modelItem;
        /// <summary>
        /// Guards YesButtonClick against re-entry and makes OnClosing refuse to close while
        /// selection is running.
        /// </summary>
        private bool _selectionScreenStarted;

        public IndicateNextLinkWindow(NApplicationCard appCard, ModelItem modelItem)
        {
            _appCard = appCard;
            _modelItem = modelItem;
            InitializeComponent();
        }

        public ITargetAnchorable NextLink { get; private set; }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Closing is cancelled only while the selection screen is active; at any other time
            // the window closes normally.
            e.Cancel = _selectionScreenStarted;
        }

        private async void YesButtonClick(object sender, RoutedEventArgs e)
        {
            if (_selectionScreenStarted)
            {
                return;
            }
            // Moving the window to Top = -10000 takes it off the screen without hiding or closing
            // it, so it does not cover the application being indicated. The original position is
            // restored only on failure, because on success the window closes.
            double originalTop = Top;
            Top = -10000;
            _selectionScreenStarted = true;
            ISelectionApplicationData selectionData;
            try
            {
                selectionData = await StartSelectionScreen(_modelItem, _appCard);
            }
            catch
            {
                _selectionScreenStarted = false;
                Top = originalTop;
                throw;
            }

            // NextLink stays null if selection returned nothing, for example when no application
            // descriptor was found, or returned no Target element. The dialog still ends with
            // DialogResult true.
            if (selectionData != null && selectionData.Elements.Any(element => element.Type == ElementType.Target))
            {
                NextLink = GetTarget(selectionData);
            }

            _selectionScreenStarted = false;
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// The using declaration disposes the provider when the method ends, after the awaited
        /// selection has completed.
        /// </summary>
        private static async Task<ISelectionApplicationData> StartSelectionScreen(ModelItem modelItem, NApplicationCard appCard)
        {
            using IDriverDescriptorProvider provider = ServiceResolver.Instance.Get<IDriverDescriptorProvider>();

            provider.ActivityType = SelectionActivityType.Scraping;
            var targetApplication = GetTargetApplication(appCard);
            var applicationDescriptor = await provider.GetApplicationDescriptorAsync(targetApplication, true, System.Threading.CancellationToken.None);
            // A null descriptor shows an error and returns null, which the caller treats as no
            // selection.
            if (applicationDescriptor is null)
            {
                s_windowService.ShowError(UiPath_UIAutomationNext.OpenApplicationError);
                return null;
            }

            var selectionOptions = new SelectionOptions
            {
                SelectionMode = SelectionMode.Element,
                ElementTypes = SelectionElementTypes.Target,
                AutoClose = true,
                Applications = new[] { applicationDescriptor }
            };

            return await s_uiSelectionService.StartSelectionAsync(provider, selectionOptions);
        }

        /// <summary>
        /// Returns null when there is no card or its TargetApp is not a TargetApp, and that null is
        /// passed on to GetApplicationDescriptorAsync.
        /// </summary>
        private static ITargetApp GetTargetApplication(NApplicationCard appCard)
        {
            if (appCard is null || appCard.TargetApp is not TargetApp targetApp)
            {
                return null;
            }
            return targetApp.ToDesignTargetApp(appCard);
        }

        /// <summary>
        /// Turns the selected elements into one target, with anchors if any, through the
        /// AsTargetAnchorable extension.
        /// </summary>
        private static ITargetAnchorable GetTarget(ISelectionApplicationData applicationData)
        {
            return applicationData.Elements.AsTargetAnchorable();
        }
    }
}
