/*
 * Logs an exit request twice, once as a typed command and once as the named action "App.Exit", and
 * then asks the system service to shut the application down. A UserActionOrigin parameter supplies
 * the source and window for the log. Any other parameter becomes null, and null source and window
 * values are logged.
 */
using Daldavex.Player.Application.DTOs.Logging;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using System;
using System.Windows.Input;
using UserActionOrigin = Daldavex.Player.Application.DTOs.Logging.UserActionOrigin;

namespace Daldavex.Player.Views.Command
{
    public class ExitCommand(
        IUserActionLogger userActionLogger,
        ISystemService systemService
        ) : ICommand
    {
        /// <summary>
        /// The command is always executable.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            var userActionOrigin = parameter as UserActionOrigin;
            userActionLogger.LogCommand(UserActionCommand.Exit, userActionOrigin);
            userActionLogger.Log("App.Exit", userActionOrigin?.Source, userActionOrigin?.Window);
            systemService.ShutdownApplication();
        }

        /// <summary>
        /// Forwarded to CommandManager.RequerySuggested, so WPF's global requery raises it.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }
    }
}
