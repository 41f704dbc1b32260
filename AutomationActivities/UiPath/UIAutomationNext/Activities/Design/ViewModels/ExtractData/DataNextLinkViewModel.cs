/*
 * Backs one next-link entry in a table-extraction view: its settings command opens a helper window
 * beside the clicked control and runs an element selection for the link's target, and its delete
 * command hands the entry to the parent view model. SettingsEntry subscribes to the parent's
 * selection provider before starting the selection. SelectionStarted fills the window with the
 * selection editor and shows it, SelectionConfirmed applies the window's changes, and
 * SelectionStopped unsubscribes and closes the window. Closing the window stops the selection,
 * passing the negation of the window's IsConfirmed flag.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using UiPath.Shared.Activities.Design;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Services;
using UiPath.Shared.Recorder.Main;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.Shared.Recorder.Services.Contracts;
using UiPath.Shared.Recorder.WindowsApi;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Recorder;
using UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.Windows.ExtractData;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.ExtractData;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData
{
    internal class DataNextLinkViewModel : BaseViewModel
    {
        private readonly IUiDpiService _uiDpiService;

        private readonly IWin32Service _win32Service;

        /// <summary>
        /// Set by SettingsEntry while a settings session is open and reset to null by
        /// SelectionStopped; it also stops a second window from opening.
        /// </summary>
        private ExtractDataNextLinkSettings _nextLinkSettingsWindow;

        public DataNextLinkViewModel(DataNextLink nextLink, ScrapeTableViewModel parentViewModel)
        {
            NextLink = nextLink;
            ParentViewModel = parentViewModel;
            // Both commands start their async work without awaiting it, so the command returns
            // before the work finishes.
            SettingsEntryCommand = new Command<object>((arg) => SettingsEntry(arg).DoNotAwait());
            DeleteEntryCommand = new Command<object>((arg) => ParentViewModel.DeleteEntry(arg).DoNotAwait());
            _uiDpiService = new UiDpiService();
            _win32Service = new Win32Service();
        }

        public Command<object> SettingsEntryCommand { get; }

        public Command<object> DeleteEntryCommand { get; }

        public DataNextLink NextLink { get; }

        public ScrapeTableViewModel ParentViewModel { get; }

        private async Task SettingsEntry(object targetElement)
        {
            // Another click while the window is open only brings it forward and focuses it; no new
            // selection starts.
            if (_nextLinkSettingsWindow is not null)
            {
                _nextLinkSettingsWindow.BringIntoView();
                _nextLinkSettingsWindow.Activate();
                _nextLinkSettingsWindow.Focus();
                return;
            }

            _nextLinkSettingsWindow = new ExtractDataNextLinkSettings()
            {
                Owner = ParentViewModel.SelectionProvider.Window as Window,
            };
            // Places the window next to the element that raised the command, passed as a UIElement
            // when it is one.
            _nextLinkSettingsWindow.SetNextToOwner(_uiDpiService, _win32Service, targetElement as UIElement);
            // Element selection with anchors enabled; the click point starts from the current
            // target's PointOffset, or a default PointData when the target or offset is null.
            var selectionOptions = new SelectionOptions
            {
                AutoClose = false,
                EnableAddAnchor = true,
                EnableHelper = false,
                SelectionMode = SelectionMode.Element,
                EnableChangeAnchor = true,
                AutoShowEdit = false,
                PointOptions =
                {
                    Enable = true,
                    Point = NextLink.Target?.PointOffset?.ToPointData() ?? new PointData()
                }
            };
            // A selection that is already running is stopped first, after its attribute options
            // are force-closed, so the new one can start.
            if (ParentViewModel.SelectionProvider.Running)
            {
                await ParentViewModel.TryForceCloseSelectAttributeOptionsAsync(true);
                await ParentViewModel.SelectionProvider.StopSelection(true);
            }

            try
            {
                ParentViewModel.IsBusy = true;
                // Handlers go on before StartSelection so that the Started event, which builds the
                // editor, is caught; SelectionStopped removes all three.
                ParentViewModel.SelectionProvider.Started += SelectionStarted;
                ParentViewModel.SelectionProvider.Stopped += SelectionStopped;
                ParentViewModel.SelectionProvider.SelectionConfirmed += SelectionConfirmed;
                var selected = await ParentViewModel.SelectionProvider.StartSelection(new DataSelectionOptions
                {
                    ActivityType = SelectionActivityType.NextLinkSettings,
                    SelectionOptions = selectionOptions,
                    Targets = new[] { NextLink.Target },
                    Application = ParentViewModel.App,
                    HelperWindows = new[] { _nextLinkSettingsWindow },
                });
                // A null result keeps the existing target and interaction mode.
                if (selected is null)
                {
                    return;
                }

                NextLink.Target = selected;
                ParentViewModel.InteractionMode = ParentViewModel.SelectionProvider.InteractionMode;
            }
            finally
            {
                // IsBusy is cleared even when the selection returns null or throws.
                ParentViewModel.IsBusy = false;
            }
        }

        private void SelectionConfirmed(object sender, SelectionConfirmedEventArgs e)
        {
            _nextLinkSettingsWindow.ApplyChanges();
        }

        private void SelectionStopped(object sender, EventArgs e)
        {
            ParentViewModel.SelectionProvider.Started -= SelectionStarted;
            ParentViewModel.SelectionProvider.Stopped -= SelectionStopped;
            ParentViewModel.SelectionProvider.SelectionConfirmed -= SelectionConfirmed;
            _nextLinkSettingsWindow.Close();
            _nextLinkSettingsWindow = null;
        }

        private void SelectionStarted(object sender, System.EventArgs e)
        {
            var selection = ParentViewModel.SelectionProvider.Selection;
            selection.Started -= SelectionStarted;
            if (selection.GetDescriptorProvider() is not DriverDescriptorProvider descriptorProvider)
            {
                return;
            }

            // EnableElementEditor is on only for the GetSelectionEditorControl call and is
            // switched off right after it.
            descriptorProvider.EnableElementEditor = true;
            var editor = descriptorProvider.GetSelectionEditorControl(selection.GetSelectionInteraction(), selection.GetSelectionActions()) as SelectionEditorViewModel;
            descriptorProvider.EnableElementEditor = false;
            editor.Update(selection.GetSelectionActions().GetSelectionContext());
            // The editor applies changes automatically and hides its header while it sits inside
            // the settings window.
            editor.EnableAutoApplyChanges = true;
            editor.HideHeader = true;
            _nextLinkSettingsWindow.SetContent(editor);
            _nextLinkSettingsWindow.Show();
            // The Closed handler is attached after Show, so closing the window from now on ends
            // the selection.
            _nextLinkSettingsWindow.Closed += NextLinkSettingsWindowOnClosed;
        }

        private void NextLinkSettingsWindowOnClosed(object sender, EventArgs e)
        {
            _nextLinkSettingsWindow.Closed -= NextLinkSettingsWindowOnClosed;
            // A window closed without confirmation passes true to StopSelection, and a confirmed
            // one passes false; the stop is not awaited.
            ParentViewModel.SelectionProvider.StopSelection(!_nextLinkSettingsWindow.IsConfirmed).DoNotAwait();
        }
    }
}
