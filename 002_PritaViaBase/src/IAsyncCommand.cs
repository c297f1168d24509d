using System.Threading.Tasks;
using System.Windows.Input;

namespace PritaVia.Base
{
    /// <summary>
    /// Interface defining an asynchronous command that mirrors the functionality
    /// of Xamarin.Form's Command
    /// </summary>
    public interface IAsyncCommand : ICommand
    {
        /// <summary>
        /// Returns a Task so callers can await the command and observe its exceptions.
        /// </summary>
        Task ExecuteAsync();
        bool CanExecute();
    }

    /// <summary>
    /// Generic interface defining an asynchronous command that mirrors the functionality
    /// of Xamarin.Form's Command
    /// </summary>
    public interface IAsyncCommand<T> : ICommand
    {
        /// <summary>
        /// Takes a typed parameter instead of ICommand's object argument.
        /// </summary>
        Task ExecuteAsync(T parameter);
        bool CanExecute(T parameter);
    }
}
