/*
 * Exposes the fixed list of third-party licenses for display, plus two commands. One closes the
 * licenses window through the navigation service; the other opens a link through the system
 * service.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Presentation;
using Daldavex.Player.Common.ThirdParty;
using Daldavex.Player.Helpers;
using CommunityToolkit.Mvvm.Input;

namespace Daldavex.Player.ViewModel
{
    public class LicensesWindowViewModel : BaseViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly ISystemService _systemService;

        /// <summary>
        /// The list is read once when the view model is created and never changes afterwards.
        /// </summary>
        public IReadOnlyList<ThirdPartyLicense> Licenses { get; } = ThirdPartyLicenses.All;

        public LicensesWindowViewModel(INavigationService navigationService, ISystemService systemService)
        {
            _navigationService = navigationService;
            _systemService = systemService;
            CloseCommand = new RelayCommand(OnClose);
            OpenUrlCommand = new RelayCommand<string>(OnOpenUrl);
        }

        public ICommand CloseCommand { get; }
        public ICommand OpenUrlCommand { get; }

        private void OnClose() => _navigationService.CloseLicensesWindow();
        /// <summary>
        /// The command parameter is passed on as given, including null.
        /// </summary>
        private void OnOpenUrl(string? url) => _systemService.OpenUrl(url);
    }
}
