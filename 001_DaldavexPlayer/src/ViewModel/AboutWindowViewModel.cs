/*
 * Fills the About window's display fields from a mediator query when the window is navigated to,
 * and can close the window on its own after a given number of seconds. ActivateAsync awaits
 * GetAboutInformationQuery, copies each value of the result into a bound property that raises a
 * change notification, and then starts the auto-close timer if a positive duration was passed.
 * That one timer is shared: the tick handler, the close command and the show-licences command all
 * stop it first. As a result, the window closes at most once per start, and opening the licences
 * cancels the pending auto-close.
 */
using Daldavex.Player.Application.DTOs.About;
using Daldavex.Player.Application.Queries.About;
using Daldavex.Player.Application.Services.Presentation;
using Daldavex.Player.Helpers;
using Daldavex.Player.Services;
using CommunityToolkit.Mvvm.Input;
using Mediator;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Daldavex.Player.ViewModel
{
    public class AboutWindowViewModel : BaseViewModel, INavigable<int>
    {
        /// <summary>
        /// Started only by ActivateAsync and stopped by the tick handler, OnClose and
        /// OnShowLicenses.
        /// </summary>
        private readonly IDispatcherTimer _autoCloseDispatcherTimer;
        private readonly INavigationService _navigationService;
        /// <summary>
        /// Bound fields start as empty strings, so the view shows blank text until ActivateAsync
        /// has filled them.
        /// </summary>
        private string _apiUrl = "";
        private string _appVersion = "";
        private string _baseDomain = "";
        private string _deviceName = "";
        private string _licenseExpirationDate = "";
        private string _licenseType = "";
        private string _resolution = "";

        public AboutWindowViewModel(
            INavigationService navigationService,
            IMediator mediator,
            IDispatcherTimer autoCloseDispatcherTimer) : base(mediator)
        {
            _navigationService = navigationService;
            _autoCloseDispatcherTimer = autoCloseDispatcherTimer;
            // Stops the timer before closing, so each start of the timer leads to a single close.
            _autoCloseDispatcherTimer.Tick += (_, _) =>
            {
                _autoCloseDispatcherTimer.Stop();
                _navigationService.CloseAboutWindow();
            };

            CloseCommand = new AsyncRelayCommand(OnClose);
            ShowLicensesCommand = new AsyncRelayCommand(OnShowLicenses);
        }

        #region Commands

        public ICommand CloseCommand { get; }
        public ICommand ShowLicensesCommand { get; }

        #endregion Commands

        #region Properties

        public string Resolution
        {
            get => _resolution;
            set
            {
                _resolution = value;
                RaisePropertyChanged(nameof(Resolution));
            }
        }

        public string AppVersion
        {
            get => _appVersion;
            set
            {
                _appVersion = value;
                RaisePropertyChanged(nameof(AppVersion));
            }
        }

        public string ApiUrl
        {
            get => _apiUrl;
            set
            {
                _apiUrl = value;
                RaisePropertyChanged(nameof(ApiUrl));
            }
        }

        public string DeviceName
        {
            get => _deviceName;
            set
            {
                _deviceName = value;
                RaisePropertyChanged(nameof(DeviceName));
            }
        }

        public string BaseDomain
        {
            get => _baseDomain;
            set
            {
                _baseDomain = value;
                RaisePropertyChanged(nameof(BaseDomain));
            }
        }

        public string LicenseType
        {
            get => _licenseType;
            set
            {
                _licenseType = value;
                RaisePropertyChanged(nameof(LicenseType));
            }
        }

        public string LicenseExpirationDate
        {
            get => _licenseExpirationDate;
            set
            {
                _licenseExpirationDate = value;
                RaisePropertyChanged(nameof(LicenseExpirationDate));
            }
        }

        #endregion Properties

        /// <summary>
        /// The duration is in seconds; zero or a negative value leaves the window open until it is
        /// closed by command.
        /// </summary>
        public async Task ActivateAsync(int duration)
        {
            // The query result is awaited before any property is set, so all fields change
            // together after it returns.
            AboutInfo aboutInfo = await Mediator.Send(new GetAboutInformationQuery());

            Resolution = aboutInfo.Resolution;
            AppVersion = aboutInfo.AppVersion;
            ApiUrl = aboutInfo.ApiUrl;
            DeviceName = aboutInfo.DeviceName;
            BaseDomain = aboutInfo.BaseDomain;
            LicenseType = aboutInfo.LicenseType;
            LicenseExpirationDate = aboutInfo.LicenseExpirationDate;

            // For example, a duration of 10 sets a 10-second interval and the window closes on the
            // first tick; a duration of 0 skips the timer.
            if (duration > 0)
            {
                _autoCloseDispatcherTimer.Interval = TimeSpan.FromSeconds(duration);
                _autoCloseDispatcherTimer.Start();
            }
        }

        /// <summary>
        /// This view model reacts to no navigation command and completes at once.
        /// </summary>
        public Task OnCommand(INavigationCommand command)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Stopping the timer here keeps a pending tick from calling CloseAboutWindow a second time
        /// after a manual close.
        /// </summary>
        private Task OnClose()
        {
            _autoCloseDispatcherTimer.Stop();
            _navigationService.CloseAboutWindow();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Cancels the auto-close but leaves the About window open, and returns the navigation task
        /// so the async command awaits the licences window being shown.
        /// </summary>
        private Task OnShowLicenses()
        {
            _autoCloseDispatcherTimer.Stop();
            return _navigationService.ShowLicensesWindowAsync();
        }
    }
}
