/*
 * Wraps an IWindow: Show and Hide call the window and then update IsVisible, which raises
 * VisibilityChanged only when the value actually changes, and OnSizeChanged forwards a size as
 * SizeChanged. Window must be set before Show, Activate or Hide are called.
 */
using System;
using System.Drawing;
using UiPath.Shared.Activities.Design.ViewModels;
using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts;
using IElementActionWindowViewModel = UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts.IElementActionWindowViewModel;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels;

internal class ElementActionWindowViewModel : BaseViewModel, IElementActionWindowViewModel
{
    private ISelectionControl _content;
    private bool _isVisible;

    public event EventHandler<WindowSizeChangedEventArgs> SizeChanged;

    public event EventHandler VisibilityChanged;

    public IWindow Window { get; set; }

    public IHighlightControlViewModel RelativeHighlight { get; set; }

    public ISelectionControl Content
    {
        get => _content;
        set => SetIfChanged(ref _content, value);
    }

    public bool IsVisible
    {
        get => _isVisible;
        set
        {
            if (SetIfChanged(ref _isVisible, value))
            {
                VisibilityChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public void Show()
    {
        // The window is shown before the flag changes, so VisibilityChanged handlers see the
        // window already on screen.
        Window.Show();
        IsVisible = true;
    }
    public void Activate()
    {
        Window.Activate();
    }

    public void Hide()
    {
        Window.Hide();
        IsVisible = false;
    }

    public void OnSizeChanged(SizeF size)
    {
        // Only raises the event; it does not resize Window itself.
        SizeChanged?.Invoke(this, new WindowSizeChangedEventArgs(size));
    }
}
