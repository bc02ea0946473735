/*
 * After registration, when the device is online, fetches server settings and stores the base
 * domain, websocket URL, CDN URL and remote settings version in the local settings collection.
 * Saving comes before the provider refresh so the refreshed settings include the new values. API
 * errors from the fetch are logged and leave the stored settings as they were.
 */
using Daldavex.Player.Domain.AggregateModels.Settings;
using Daldavex.Player.Domain.SeedWork;
using Daldavex.Player.Application.DTOs.Api.ServerSettings;
using Daldavex.Player.Application.Exceptions.Api;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Mediator;

namespace Daldavex.Player.Application.Events.Registration;

internal class UpdateServerSettingsAfterRegistrationEventHandler : INotificationHandler<RegistrationCompletedEvent>
{
    private readonly ILoggerService loggerService;
    private readonly INetworkService networkService;
    private readonly ISettingsRepository settingsRepository;
    private readonly ISettingsProviderService settingsProviderService;
    private readonly IServerSettingsService serverSettingsService;

    public UpdateServerSettingsAfterRegistrationEventHandler(
        ILoggerService loggerService,
        INetworkService networkService,
        ISettingsRepository settingsRepository,
        ISettingsProviderService settingsProviderService,
        IServerSettingsService serverSettingsService)
    {
        this.loggerService = loggerService;
        this.networkService = networkService;
        this.settingsRepository = settingsRepository;
        this.settingsProviderService = settingsProviderService;
        this.serverSettingsService = serverSettingsService;
    }

    public async ValueTask Handle(RegistrationCompletedEvent notification, CancellationToken cancellationToken)
    {
        // Offline there is no server to ask, so the stored settings stay as they are.
        if (networkService.IsConnected == false)
        {
            return;
        }

        try
        {
            ServerSettingsResponse response = await this.serverSettingsService.GetServerSettingsAsync();
            await this.SaveServerSettingsAsync(response, cancellationToken);

            // Logged only after the save, so this debug line means the new values are persisted.
            loggerService.Debug($"Server settings request processed. {response}", null);
        }
        catch (ApiException e)
        {
            this.loggerService.Error("Processing server settings request", e);
        }
    }

    private async Task SaveServerSettingsAsync(ServerSettingsResponse response, CancellationToken cancellationToken)
    {
        // Loads the stored collection and overwrites four values from the response before updating
        // it.
        SettingsCollection settingsCollection = this.settingsRepository.Load();

        settingsCollection.SetBaseDomain(response.BaseDomain);
        settingsCollection.SetWebsocketUrl(response.WebsocketUrl);
        settingsCollection.SetCdnUrl(response.CdnUrl);
        settingsCollection.SetRemoteSettingsVersion(response.SettingsVersion);

        this.settingsRepository.Update(settingsCollection);

        await this.settingsRepository.SaveChangesAsync(cancellationToken);

        // Refresh runs after the save so the provider rereads values that are already persisted;
        // calling it earlier would keep the old settings.
        this.settingsProviderService.Refresh();
    }
}
