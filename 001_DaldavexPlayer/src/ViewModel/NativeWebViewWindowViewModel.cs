/*
 * Gives a web-view window three commands. Each logs the user action with its origin, then starts
 * the matching navigation: the settings window, a fullscreen toggle or the about window. LogError
 * forwards errors to the logger.
 */
using System;
using System.Windows.Input;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Presentation;
using Daldavex.Player.Helpers;
using CommunityToolkit.Mvvm.Input;

namespace Daldavex.Player.ViewModel
{
    public class NativeWebViewWindowViewModel : BaseViewModel
    {
        private ILoggerService loggerService;

        public NativeWebViewWindowViewModel(ILoggerService loggerService, INavigationService navigationService, IUserActionLogger userActionLogger)
        {
            this.loggerService = loggerService;
            // The origin arrives as the command parameter. Logging happens before navigation, and
            // the navigation task is returned so the async command waits for it.
            ShowSettingsCommand = new AsyncRelayCommand<Application.DTOs.Logging.UserActionOrigin>(origin => { userActionLogger.LogCommand(Application.DTOs.Logging.UserActionCommand.Settings, origin); return navigationService.ShowSettingsWindowAsync(); });
            SwitchFullScreenCommand = new AsyncRelayCommand<Application.DTOs.Logging.UserActionOrigin>(origin => { userActionLogger.LogCommand(Application.DTOs.Logging.UserActionCommand.Fullscreen, origin); return navigationService.SwitchFullScreenAsync(); });
            ShowAboutInfoCommand = new AsyncRelayCommand<Application.DTOs.Logging.UserActionOrigin>(origin => { userActionLogger.LogCommand(Application.DTOs.Logging.UserActionCommand.About, origin); return navigationService.ShowAboutWindowAsync(); });
        }

        public ICommand ShowSettingsCommand { get; }
        public ICommand SwitchFullScreenCommand { get; }
        public ICommand ShowAboutInfoCommand { get; }

        /// <summary>
        /// Lets code outside the view model report an error with its exception through the injected
        /// logger.
        /// </summary>
        public void LogError(string message, Exception exception)
        {
            loggerService.Error(message, exception);
        }
    }
}
