/*
 * Declares one variable preview inside editor text. Offset and Length place it in the text, Width,
 * Height and GetBounds give its size, and Next and Previous link it to neighbouring previews.
 */
using System;
using System.ComponentModel;
using System.Windows;
using UiPath.Shared.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.VariableAwareEditor.Contracts
{
    internal interface IVariablePreviewViewModel : INotifyPropertyChanged, IBaseViewModel
    {
        IVariablePreviewTag Tag { get; }
        /// <summary>
        /// The default value is held as a settable delegate, so it is read when invoked rather than
        /// stored.
        /// </summary>
        Func<string> GetVariableDefaultValue { get; set; }
        int Offset { get; }
        int Length { get; }
        double Width { get; }
        double Height { get; }
        string Text { get; }
        bool IsSelected { get; set; }
        void RefreshToolTip();
        Rect GetBounds();
        IVariablePreviewViewModel Next { get; }
        IVariablePreviewViewModel Previous { get; }
    }
}
