/*
 * Drives a password prompt whose outcome is DialogResult. It becomes true after a successful check
 * and false after a rejection, a cancel or a timeout. ActivateAsync starts a 10-second timer, and
 * the timer tick, the cancel command and the unlock command each set DialogResult. Every write to
 * DialogResult stops the timer, and each outcome is logged as a user action.
 */
using System.Windows.Input;
using Daldavex.Player.Application.Commands.Settings;
using CommunityToolkit.Mvvm.Input;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Helpers;
using Daldavex.Player.Services;
using Mediator;

namespace Daldavex.Player.ViewModel
{
    public class PasswordPromptWindowViewModel : BaseViewModel, INavigable<EventArgs>
    {
        private readonly IDispatcherTimer _autoCloseDispatcherTimer;
        private readonly IUserActionLogger _userActionLogger;

        public PasswordPromptWindowViewModel(IDispatcherTimer autoCloseDispatcherTimer, IMediator mediator, IUserActionLogger userActionLogger) : base(mediator)
        {
            _autoCloseDispatcherTimer = autoCloseDispatcherTimer;
            _userActionLogger = userActionLogger;
            // Subscribed once in the constructor. When the timer elapses, the prompt closes as if
            // cancelled, but the log entry is distinct.
            _autoCloseDispatcherTimer.Tick += (_, _) =>
            {
                _userActionLogger.Log("Settings.PasswordPrompt.TimedOut");
                DialogResult = false;
            };
            UnlockCommand = new AsyncRelayCommand(OnUnlock);
            CancelCommand = new AsyncRelayCommand(() =>
            {
                _userActionLogger.Log("Settings.PasswordPrompt.Cancelled");
                DialogResult = false;
                return Task.CompletedTask;
            });
        }

        bool? _dialogResult;
        public bool? DialogResult
        {
            // The timer is stopped before the value is stored, on every assignment including null.
            get => _dialogResult; set
            {
                _autoCloseDispatcherTimer.Stop();
                this._dialogResult = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// A null password is sent as an empty string. The boolean result is both logged and used
        /// as the dialog result.
        /// </summary>
        internal async Task OnUnlock(System.Threading.CancellationToken cancellationToken)
        {
            var result = await Mediator.Send(new ValidatePasswordCommand(LockPassword ?? ""), cancellationToken);
            _userActionLogger.Log(result ? "Settings.PasswordPrompt.Accepted" : "Settings.PasswordPrompt.Rejected");
            DialogResult = result;
        }

        string? _lockPassword;
        public string? LockPassword
        {
            get => _lockPassword;
            set
            {
                _lockPassword = value;
                RaisePropertyChanged();
            }
        }

        public ICommand UnlockCommand { get; }

        public ICommand CancelCommand { get; }

        public Task ActivateAsync(EventArgs parameters)
        {
            // The interval is set on every activation before the timer starts, so each showing
            // gets the full 10 seconds.
            _autoCloseDispatcherTimer.Interval = TimeSpan.FromSeconds(10);
            _autoCloseDispatcherTimer.Start();
            _userActionLogger.Log("Settings.PasswordPrompt.Shown");
            return Task.CompletedTask;
        }
        public Task OnCommand(INavigationCommand command) => Task.CompletedTask;
    }
}
