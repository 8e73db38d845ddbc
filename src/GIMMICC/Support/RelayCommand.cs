/*
 * Adapts a delegate and an optional predicate to WPF's ICommand so view models can bind commands.
 * CanExecute returns true when no predicate was given. CanExecuteChanged is forwarded to
 * CommandManager.RequerySuggested, so WPF rechecks commands on its own requery cycle, and
 * RaiseCanExecuteChanged forces one.
 */
using System;
using System.Windows.Input;

namespace GIMMICC.Support
{
    public class RelayCommand : ICommand
    {
        #region Fields
        readonly Action<object> _execute;
        readonly Predicate<object> _canExecute;

        #endregion

        #region Constructors

        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }
        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // Rejecting a null action here lets Execute call it without a check.
            if (execute == null)
                throw new ArgumentNullException("Execute null");
            _execute = execute;
            _canExecute = canExecute;
        }
        #endregion // Constructors

        #region RaiseCanExecuteChanged
        public void RaiseCanExecuteChanged()
        {
            CommandManager.InvalidateRequerySuggested();
        }
        #endregion

        #region ICommand Members

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null ? true : _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
        #endregion
    }
}
