/*
 * Wraps an asynchronous delegate as a WPF command. Execute ignores its parameter and awaits the
 * delegate with CancellationToken.None, so the work cannot be cancelled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace WPF.Base
{
    /// <summary>
    /// Command that runs an asynchronous handler; it can always execute.
    /// </summary>
    public class AsyncCommand : ICommand
    {
        private readonly Func<CancellationToken, Task> _execute;

        public AsyncCommand(Func<CancellationToken, Task> execute)
        {
            _execute = execute;
        }

        /// <summary>
        /// Subscriptions are discarded, since CanExecute never changes.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public async void Execute(object parameter)
        {
            await _execute(CancellationToken.None);
        }
    }
}
