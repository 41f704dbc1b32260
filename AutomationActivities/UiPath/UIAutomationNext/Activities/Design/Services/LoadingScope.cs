using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// A small window over Studio with a wait message and a cancel button; cancelling closes it and
/// raises Cancelled. Made and used on the dispatcher thread.
/// </summary>
internal class LoadingScope : ILoadingScope
{
    private readonly IWindowService _windowService;
    /// <summary>
    /// Created with the scope, so Message can be set and read before any window exists.
    /// </summary>
    private readonly TextBlock _text = new() { Margin = new Thickness(16), TextWrapping = TextWrapping.Wrap, MaxWidth = 400 };
    private Window _window;

    public LoadingScope(IWindowService windowService)
    {
        _windowService = windowService;
    }

    public event EventHandler Cancelled;

    public string Message
    {
        get => _text.Text;
        set => _text.Text = value;
    }

    public Task Show(string message)
    {
        Message = message;
        GetWindow().Show();
        return Task.CompletedTask;
    }

    public void ShowDialog(string message)
    {
        Message = message;
        // Blocks until the window closes, for example through the cancel button.
        GetWindow().ShowDialog();
    }

    /// <summary>
    /// Hiding keeps the window, so a later Show displays the same one again.
    /// </summary>
    public void Hide() => _window?.Hide();

    public void Close()
    {
        // The field is cleared before closing, so a later Show or ShowDialog builds a new window
        // instead of the closed one.
        var window = _window;
        _window = null;
        window?.Close();
    }

    public void Dispose() => Close();

    private Window GetWindow()
    {
        if (_window != null)
        {
            return _window;
        }

        var cancel = new Button { Content = Resources.Cancel, Margin = new Thickness(16, 0, 16, 16), HorizontalAlignment = HorizontalAlignment.Right, MinWidth = 80 };
        var panel = new StackPanel();
        panel.Children.Add(_text);
        panel.Children.Add(cancel);

        var window = new Window
        {
            Content = panel,
            SizeToContent = SizeToContent.WidthAndHeight,
            ResizeMode = ResizeMode.NoResize,
            WindowStyle = WindowStyle.ToolWindow,
            ShowInTaskbar = false,
            WindowStartupLocation = WindowStartupLocation.CenterOwner,
        };
        // Without a window service the window has no owner to be centred on.
        _windowService?.SetOwner(window);

        cancel.Click += (_, _) =>
        {
            // The window is closed before Cancelled is raised, so handlers find the scope already
            // closed.
            Close();
            Cancelled?.Invoke(this, EventArgs.Empty);
        };

        return _window = window;
    }
}
