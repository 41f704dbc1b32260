/*
 * Declares close and key-up callbacks that receive the dialog window that raised them, so one
 * handler can serve several windows.
 */
using System.Windows.Input;
using UiPath.Shared.Recorder.Design.Windows.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData
{
    internal interface IWindowHandlers
    {
        void OnClosed(IDialogWindow target);
        void OnKeyUp(IDialogWindow target, KeyEventArgs args);
    }
}
