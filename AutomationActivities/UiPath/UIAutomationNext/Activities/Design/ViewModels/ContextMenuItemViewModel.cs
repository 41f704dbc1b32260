using System.Windows.Input;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    /// <summary>
    /// Header and command are set once in the constructor. Null is stored as given, with no check.
    /// </summary>
    internal class ContextMenuItemViewModel : IContextMenuItemViewModel
    {
        public ContextMenuItemViewModel(string header, ICommand command)
        {
            Header = header;
            Command = command;
        }

        public string Header { get; }

        public ICommand Command { get; }
    }
}
