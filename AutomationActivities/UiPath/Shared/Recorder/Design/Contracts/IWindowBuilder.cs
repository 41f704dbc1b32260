/*
 * Declares a factory for the recorder's windows. Each method takes the data or control view model
 * that a window wraps and returns that window's view model, so callers never build windows
 * directly.
 */
using System;

using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;

namespace UiPath.Shared.Recorder.Design.Contracts;

internal interface IWindowBuilder
{
    ITimerWindowViewModel CreateTimerWindow(TimeSpan timeout, string message, IScreenInfo targetScreen);

    ISelectionWindowViewModel CreateSelectionWindow(ISelectionWindowViewModel viewModel, string title);

    IHighlightOptionsViewModel CreateHighlightOptionsWindow();

    IActionPickerWindowViewModel CreateActionPickerWindow(IActionPickerControlViewModel controlViewModel);

    IHelperWindowViewModel CreateHelperWindow(IHelperControlViewModel controlViewModel);

    /// <summary>
    /// This method returns the window itself as an IDialogWindow rather than a view model, and
    /// CreateNotificationWindow likewise returns an INotificationWindow.
    /// </summary>
    IDialogWindow CreateOfflineEditorWindow(ISelectionEditorViewModel editorViewModel);

    IElementEditorWindowViewModel CreateElementEditorWindow(ISelectionEditorViewModel editorViewModel);

    INotificationWindow CreateNotificationWindow(INotificationInfo notificationInfo);
}
