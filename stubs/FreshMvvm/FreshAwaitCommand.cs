// Stand-in for FreshMvvm's await command: an ICommand whose action gets the parameter and a completion source.
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace FreshMvvm
{
    public class FreshAwaitCommand : ICommand
    {
        readonly Action<object, TaskCompletionSource<bool>> _execute;
        readonly Func<object, bool> _canExecute;

        public FreshAwaitCommand(Action<object, TaskCompletionSource<bool>> execute, Func<object, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public FreshAwaitCommand(Action<TaskCompletionSource<bool>> execute, Func<bool> canExecute = null)
            : this((parameter, tcs) => execute(tcs), canExecute == null ? null : parameter => canExecute())
        {
        }

        public FreshAwaitCommand(Action<TaskCompletionSource<bool>> execute, Func<object, bool> canExecute)
            : this((parameter, tcs) => execute(tcs), canExecute)
        {
        }

        // Never raised: the page models build a new command when what it reads changes.
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => _canExecute?.Invoke(parameter) ?? true;

        public void Execute(object parameter) => _execute(parameter, new TaskCompletionSource<bool>());
    }
}
