using System;
using System.Windows.Input;

namespace UiPath.Shared.Activities.Design
{
    /// <summary>
    /// A command that runs an action and takes no parameter; canExecute, when given, gates it.
    /// </summary>
    internal class Command : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public Command(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter) => _canExecute?.Invoke() ?? true;

        /// <summary>Asks the bound controls to ask CanExecute again.</summary>
        public void RaiseCanExecuteChanged() => CommandManager.InvalidateRequerySuggested();

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                _execute();
            }
        }
    }
}
