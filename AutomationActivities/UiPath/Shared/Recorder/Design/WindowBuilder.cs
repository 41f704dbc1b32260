/*
 * Creates recorder windows paired with their view models. Most methods build a view model,
 * construct a window around it, discard the window reference and return the view model. The
 * EnableSelectionHelperWebView flag chooses between WebView windows and classic ones, and a null
 * feature service counts as disabled. The two editor methods are mutually exclusive under that
 * flag.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Services.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.Shared.Recorder.Services.Contracts;

namespace UiPath.Shared.Recorder.Design;

[ExcludeFromCodeCoverage]
internal class WindowBuilder : IWindowBuilder
{
    private readonly IFeaturesService? _featureService;

    public WindowBuilder(IFeaturesService? featureService)
    {
        _featureService = featureService;
    }

    public ITimerWindowViewModel CreateTimerWindow(TimeSpan timeout, string message, IScreenInfo targetScreen)
    {
        TimerWindowViewModel viewModel = new(timeout, message, targetScreen);
        _ = new TimerWindow(viewModel);

        return viewModel;
    }

    public ISelectionWindowViewModel CreateSelectionWindow(
        ISelectionWindowViewModel selectionViewModel,
        string title)
    {
        // "is not true" treats a null service and a false flag the same, choosing the classic
        // SelectionWindow. The WebView variant requires the view model to also implement
        // IControlViewModel, and the cast throws otherwise.
        IInputHandlerWindow selectionWindow =
            _featureService?.EnableSelectionHelperWebView is not true
            ? new SelectionWindow(selectionViewModel) { Title = title }
            : new WebViewSelectionWindow((IControlViewModel)selectionViewModel) { Title = title };

        // Here the window is attached to the caller's view model through Window, and that same
        // instance is returned.
        selectionViewModel.Window = selectionWindow;
        selectionViewModel.WindowTitle = title;

        return selectionViewModel;
    }

    public IHighlightOptionsViewModel CreateHighlightOptionsWindow()
    {
        HighlightOptionsViewModel viewModel = new();
        _ = new HighlightOptionsWindow(viewModel);

        return viewModel;
    }

    public IActionPickerWindowViewModel CreateActionPickerWindow(IActionPickerControlViewModel controlViewModel)
    {
        ActionPickerWindowViewModel viewModel = new(controlViewModel);
        _ = new ActionPickerWindow(viewModel);

        return viewModel;
    }

    public IHelperWindowViewModel CreateHelperWindow(IHelperControlViewModel controlViewModel)
    {
        HelperWindowViewModel viewModel = new(controlViewModel);
        if (_featureService?.EnableSelectionHelperWebView == true)
        {
            _ = new WebViewHelperWindow(viewModel);
        }
        else
        {
            _ = new HelperWindow(viewModel);
        }
        return viewModel;
    }

    /// <summary>
    /// The offline editor window exists only in WebView mode; otherwise the result is null.
    /// </summary>
    public IDialogWindow? CreateOfflineEditorWindow(
        ISelectionEditorViewModel editorViewModel)
    {
        if (_featureService?.EnableSelectionHelperWebView == true)
        {
            return new WebViewEditorWindow(editorViewModel);
        }

        return null;
    }

    /// <summary>
    /// This is the opposite of CreateOfflineEditorWindow. It returns null when WebView is enabled,
    /// so for any flag value only one of the two editor methods yields a window.
    /// </summary>
    public IElementEditorWindowViewModel? CreateElementEditorWindow(
        ISelectionEditorViewModel editorViewModel)
    {
        if (_featureService?.EnableSelectionHelperWebView == true)
        {
            return null;
        }

        ElementEditorWindowViewModel viewModel = new(editorViewModel);
        _ = new ElementEditorWindow(viewModel);

        return viewModel;
    }

    /// <summary>
    /// The notification window is returned directly, with no view model around it.
    /// </summary>
    public INotificationWindow CreateNotificationWindow(INotificationInfo notificationInfo)
        => new NotificationWindow(notificationInfo);
}
