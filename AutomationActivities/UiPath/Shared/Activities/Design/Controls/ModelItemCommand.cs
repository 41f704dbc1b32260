using System;
using System.Activities.Presentation;
using System.Activities.Presentation.Model;
using System.Activities.Presentation.Hosting;
using System.Windows.Input;

namespace UiPath.Shared.Activities.Design.Controls
{
    /// <summary>
    /// A command on the activity of its owner: it can run while the owner has a model item and,
    /// unless allowed otherwise, while the workflow can be edited.
    /// </summary>
    internal class ModelItemCommand : IModelItemCommand
    {
        private readonly IModelItemOwner _owner;
        private readonly Action _execute;

        public ModelItemCommand(IModelItemOwner owner, Action execute)
        {
            _owner = owner;
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecuteOnReadOnlyWorkflow { get; set; }

        public bool CanExecute(object parameter)
        {
            var modelItem = _owner.ModelItem;
            return modelItem != null && (CanExecuteOnReadOnlyWorkflow || !IsReadOnly(modelItem));
        }

        public void Execute(object parameter) => _execute();

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        private static bool IsReadOnly(ModelItem modelItem) => modelItem.GetEditingContext()?.Items.GetValue<ReadOnlyState>().IsReadOnly == true;
    }
}
