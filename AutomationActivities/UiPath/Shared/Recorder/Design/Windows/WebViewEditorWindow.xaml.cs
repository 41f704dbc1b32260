/*
 * Hosts the selection editor in a ribbon window and exposes it through IDialogWindow and IWindow
 * by explicit implementations that forward each member to the matching Window member. The
 * constructor links the view model to this window and sets it as the data context before
 * InitializeComponent, so the XAML elements inherit it as they are created, and then turns off the
 * chrome's title bar and caption buttons.
 */
using System;
using System.Windows;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Themes;

namespace UiPath.Shared.Recorder.Design.Windows;

/// <summary>
/// Interaction logic for WebViewEditorWindow.xaml
/// </summary>
internal partial class WebViewEditorWindow : RibbonWindow, IDialogWindow
{
    private readonly ISelectionEditorViewModel _viewModel;
    public WebViewEditorWindow(ISelectionEditorViewModel viewModel)
    {
        // A null view model is rejected first, because the window is assigned to it and it becomes
        // the data context.
        _viewModel = viewModel?? throw new ArgumentNullException(nameof(viewModel));
        _viewModel.Window = this;
        DataContext = _viewModel;
        InitializeComponent();
        // GetChrome can return null when no chrome is attached, so the caption settings are
        // applied only when one exists.
        var frame = WindowChrome.GetChrome(this);
        if (frame != null)
        {
            frame.HasTitleBar = false;
            frame.HasCloseButton = false;
            frame.HasMaximizeButton = false;
            frame.HasMinimizeButton = false;
        }
    }

    #region IDialogWindow

    /// <summary>
    /// Explicit implementations keep these members off the class's own surface, so callers see them
    /// only through the interface.
    /// </summary>
    bool? IDialogWindow.ShowDialog() => ShowDialog();

    bool? IDialogWindow.DialogResult
    {
        get => DialogResult;
        set => DialogResult = value;
    }

    #endregion
    #region IWindow
    /// <summary>
    /// The accessors pass handlers straight to the Window's own events, so removing a handler
    /// through IWindow detaches the same delegate.
    /// </summary>
    event EventHandler IWindow.SourceInitialized
    {
        add => SourceInitialized += value;
        remove => SourceInitialized -= value;
    }

    event EventHandler IWindow.LocationChanged
    {
        add => LocationChanged += value;
        remove => LocationChanged -= value;
    }

    event EventHandler IWindow.Closed
    {
        add => Closed += value;
        remove => Closed -= value;
    }

    bool IWindow.Topmost
    {
        get => Topmost;
        set => Topmost = value;
    }

    double IWindow.Left
    {
        get => Left;
        set => Left = value;
    }

    double IWindow.Top
    {
        get => Top;
        set => Top = value;
    }

    double IWindow.Width
    {
        get => Width;
        set => Width = value;
    }

    double IWindow.Height
    {
        get => Height;
        set => Height = value;
    }

    double IWindow.ActualWidth => ActualWidth;

    double IWindow.ActualHeight => ActualHeight;

    bool IWindow.IsVisible => IsVisible;

    void IWindow.Show() => Show();

    void IWindow.Hide() => Hide();

    bool IWindow.Activate() => Activate();
    void IWindow.Close() => Close();
    #endregion
}
