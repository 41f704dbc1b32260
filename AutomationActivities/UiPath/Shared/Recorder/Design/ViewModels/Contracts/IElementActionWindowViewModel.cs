/*
 * View model contract for an element action window. It holds the hosting window and its selection
 * content and reports whether it is visible. It pairs OnSizeChanged, which takes a new size, with
 * a SizeChanged event for listeners.
 */
using System;
using System.Drawing;

using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.Shared.Recorder.Design.Controls.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts
{
    internal interface IElementActionWindowViewModel : UiPath.Shared.Activities.Design.ViewModels.Contracts.IBaseViewModel
    {
        event EventHandler<WindowSizeChangedEventArgs> SizeChanged;
        IWindow Window { get; set; }
        ISelectionControl Content { get; set; }
        bool IsVisible { get; }
        void OnSizeChanged(SizeF size);
    }
}
