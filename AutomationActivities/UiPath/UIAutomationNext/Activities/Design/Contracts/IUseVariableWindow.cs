/*
 * Modal window with a view model, closed with a boolean result through CloseDialog.
 */
using UiPath.UIAutomationNext.Activities.Design.ViewModels.VariableAwareEditor.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Contracts
{
    internal interface IUseVariableWindow
    {
        IUseVariableWindowViewModel ViewModel { get; }

        void CloseDialog(bool result);

        bool? ShowDialog();
    }
}
