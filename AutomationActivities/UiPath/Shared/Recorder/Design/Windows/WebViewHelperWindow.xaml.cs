/*
 * A borderless helper window whose XAML binds to the view model passed in, which also gets a back
 * reference to the window. Size changes, key releases and mouse entry are passed on to that view
 * model, and size changes are raised as an event first. IWindow is implemented explicitly, each
 * member forwarding to the inherited window member of the same name.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Themes;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.Shared.Recorder.Contracts;
using KeyboardInputEventArgs = UiPath.Shared.Recorder.Contracts.KeyboardInputEventArgs;
using WindowChrome = ActiproSoftware.Windows.Themes.WindowChrome;

namespace UiPath.Shared.Recorder.Design.Windows;

[ExcludeFromCodeCoverage]
internal partial class WebViewHelperWindow : IHelperWindow
{
    private readonly IHelperWindowViewModel _viewModel;

    public WebViewHelperWindow(IHelperWindowViewModel viewModel)
    {
        _viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
        // The back reference and DataContext are set before InitializeComponent, so XAML bindings
        // resolve against a view model that already knows its window.
        _viewModel.Window = this;
        DataContext = _viewModel;
        InitializeComponent();
        // GetChrome can return null, in which case the title bar and buttons are left as they are.
        var chrome = WindowChrome.GetChrome(this);
        if (chrome != null)
        {
            chrome.HasTitleBar = false;
            chrome.HasCloseButton = false;
            chrome.HasMaximizeButton = false;
            chrome.HasMinimizeButton = false;
        }

        // Subscribing in the constructor means every resize, including the first layout, is
        // reported.
        SizeChanged += HelperWindowSizeChanged;
    }

    public event EventHandler<WindowSizeChangedEventArgs> WindowSizeChanged;
    public event EventHandler IsUserResizingChanged;
    public bool IsUserResizing { get; set; }

    public void Click(MouseInputEventArgs args)
    {
    }

    public bool IsOwnButtonHovered()
    {
        return false;
    }

    private void OnMouseEnter(object sender, EventArgs e)
    {
        _viewModel.OnMouseEnter();
    }

    /// <summary>
    /// Sends the released key with the modifiers still held, e.g. releasing S while holding Ctrl
    /// gives Key.S with ModifierKeys.Control.
    /// </summary>
    private void OnKeyUp(object sender, KeyEventArgs e)
    {
        _viewModel.KeyPress(new KeyboardInputEventArgs(
            e.Key,
            e.KeyboardDevice.Modifiers));
    }

    private void HelperWindowSizeChanged(object sender, SizeChangedEventArgs e)
    {
        // Converts WPF double sizes to float, e.g. 320.5 x 240 becomes 320.5f x 240f; event
        // subscribers hear of it before the view model.
        var size = new SizeF((float)e.NewSize.Width, (float)e.NewSize.Height);
        WindowSizeChanged?.Invoke(this, new WindowSizeChangedEventArgs(size));
        _viewModel.OnSizeChanged(size);
    }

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

    void IWindow.Show()
    {
        Show();
    }

    void IWindow.Hide()
    {
        Hide();
    }

    bool IWindow.Activate()
    {
        return Activate();
    }

    void IWindow.Close()
    {
        Close();
    }
}
