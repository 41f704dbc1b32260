/*
 * Creates a selection message box for the given WPF button set.
 */
using System.Windows;

namespace UiPath.Shared.Recorder.Design.Contracts
{
    internal interface ISelectionMessageBoxFactory
    {
        ISelectionMessageBox Create(MessageBoxButton buttons);
    }
}
