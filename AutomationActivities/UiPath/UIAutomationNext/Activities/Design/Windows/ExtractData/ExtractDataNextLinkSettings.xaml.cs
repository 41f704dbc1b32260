using System;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Design.Windows.ExtractData
{
    /// <summary>
    /// Interaction logic for ExtractDataNextLinkSettings.xaml: the window beside the extraction
    /// wizard that shows the element editor of the next link while it is picked again.
    /// </summary>
    internal partial class ExtractDataNextLinkSettings : Window
    {
        private ISelectionEditorViewModel _editor;

        public ExtractDataNextLinkSettings()
        {
            InitializeComponent();
            Title = UiPath_UIAutomationNext.Settings;
            ConfirmButton.Content = UiPath_UIAutomationNext.Confirm;
        }

        /// <summary>
        /// Set once the user confirms, by the button or by confirming the selection; closing the
        /// window without it cancels the selection.
        /// </summary>
        public bool IsConfirmed { get; private set; }

        /// <summary>
        /// Places the window at the right of its owner's visible frame, level with the element that
        /// opened it, or at the owner's left when the screen has no room at the right.
        /// </summary>
        public void SetNextToOwner(IUiDpiService uiDpiService, IWin32Service win32Service, UIElement element)
        {
            var ownerHandle = Owner == null ? IntPtr.Zero : new WindowInteropHelper(Owner).Handle;
            if (ownerHandle == IntPtr.Zero)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
                return;
            }

            // Window coordinates are device-independent units of the system DPI, the primary
            // screen's.
            var screens = uiDpiService.GetScreenInfos().ToList();
            var screen = uiDpiService.ScreenFromWindow(ownerHandle, screens);
            var systemFactor = screens.FirstOrDefault(s => s.IsPrimary)?.DpiFactor ?? 1;
            var ownerArea = uiDpiService.PerMonitorToSystem(win32Service.GetWindowArea(ownerHandle, true), screen);
            var top = (double)ownerArea.Top;
            if (element != null && PresentationSource.FromVisual(element) != null)
            {
                var elementOnScreen = element.PointToScreen(new Point());
                top = uiDpiService.PerMonitorToSystem(new System.Drawing.Rectangle((int)elementOnScreen.X, (int)elementOnScreen.Y, 0, 0), screen).Top;
            }

            WindowStartupLocation = WindowStartupLocation.Manual;
            Left = ownerArea.Right / systemFactor;
            Top = top / systemFactor;
            if (screen != null && Left + Width > screen.SystemAwareBounds.Right / systemFactor)
            {
                Left = ownerArea.Left / systemFactor - Width;
            }
        }

        /// <summary>
        /// Shows the editor's view.
        /// </summary>
        public void SetContent(ISelectionEditorViewModel editor)
        {
            _editor = editor;
            EditorContent.Content = editor?.Control as UIElement;
        }

        /// <summary>
        /// Writes the pending edits of the editor to the next link's elements; the selection is
        /// confirmed.
        /// </summary>
        public void ApplyChanges()
        {
            IsConfirmed = true;
            _editor?.ApplyChanges().DoNotAwait();
        }

        private void ConfirmButtonClick(object sender, RoutedEventArgs e)
        {
            IsConfirmed = true;
            Close();
        }
    }
}
