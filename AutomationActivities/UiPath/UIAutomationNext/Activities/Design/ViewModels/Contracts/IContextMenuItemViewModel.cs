using System.Windows.Input;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts
{
    /// <summary>
    /// An entry of a context menu: its text and the command it runs.
    /// </summary>
    internal interface IContextMenuItemViewModel
    {
        string Header { get; }

        ICommand Command { get; }
    }
}
