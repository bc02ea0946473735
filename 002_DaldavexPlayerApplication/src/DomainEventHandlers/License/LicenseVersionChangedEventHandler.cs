/*
 * Refreshes the stored license when its version changes, but only while the network service
 * reports a connection. It fetches the license from the account service and copies its state,
 * expiration date, product type and license type onto the license loaded from the repository. It
 * then saves that license and raises a license state change built from the saved entity. API
 * failures are logged and swallowed, so the stored license keeps its previous values.
 */
using Daldavex.Player.Application.DTOs.Api.Licensing;
using Daldavex.Player.Application.DTOs.Licensing;
using Daldavex.Player.Application.Exceptions.Api;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Application.Services.Presentation;
using Daldavex.Player.Domain.AggregateModels.License;
using Daldavex.Player.Domain.AggregateModels.License.Events;
using Mediator;

namespace Daldavex.Player.Application.DomainEventHandlers.License
{
    internal class LicenseVersionChangedEventHandler(
        IAccountService accountService,
        ILicenseRepository licenseRepository,
        ILoggerService loggerService,
        INetworkService networkService,
        ILicenseStateService licenseStateService) : INotificationHandler<LicenseVersionChangedEvent>
    {
        private readonly IAccountService _accountService = accountService;
        private readonly ILicenseRepository _licenseRepository = licenseRepository;
        private readonly ILoggerService _loggerService = loggerService;
        private readonly INetworkService _networkService = networkService;
        private readonly ILicenseStateService _licenseStateService = licenseStateService;

        public async ValueTask Handle(LicenseVersionChangedEvent notification, CancellationToken cancellationToken)
        {
            try
            {
                // When offline, the handler returns without logging, and nothing here retries the
                // change later.
                if (!_networkService.IsConnected) return;

                var response = await _accountService.GetLicenseAsync();

                var playerLicense = await SaveLicenseDataAsync(response, cancellationToken);

                // The state is read from the entity's IsExpired and IsLaboratory after the setters
                // ran, not from the raw response.
                LicenseState licenseState = new(playerLicense.IsExpired, playerLicense.IsLaboratory);
                _licenseStateService.RaiseLicenseStateChangedEvent(this, licenseState);

                _loggerService.Info($"License assigned! {response}");
            }
            catch (ApiException ex)
            {
                // Only ApiException is caught here; any other exception, including one thrown
                // while saving, reaches the publisher of the event.
                _loggerService.Error("Processing license request", ex);
            }
        }

        private async Task<PlayerLicense> SaveLicenseDataAsync(LicenseResponse response, CancellationToken cancellationToken)
        {
            // The setters are called on the loaded license with no null check, so Load must return
            // an existing license.
            var result = _licenseRepository.Load();

            result.SetLicenseState(response.LicenseState);
            result.SetExpirationDate(response.ExpirationDate);
            result.SetProductType(response.ProductType);
            result.SetLicenseType(response.LicenseType);

            _licenseRepository.Update(result);
            // Changes are persisted before Handle raises the state event, so listeners react to
            // saved data.
            await _licenseRepository.SaveChangesAsync(cancellationToken);

            return result;
        }
    }
}
