/*
 * Extends ICommand with a read-only-workflow flag and a way to re-raise CanExecuteChanged.
 */
using System.Windows.Input;

namespace UiPath.Shared.Activities.Design.Controls
{
    internal interface IModelItemCommand : ICommand
    {
        bool CanExecuteOnReadOnlyWorkflow { get; set; }
        void RaiseCanExecuteChanged();
    }
}
