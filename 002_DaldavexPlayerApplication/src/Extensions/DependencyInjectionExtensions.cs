/*
 * Registers the application layer in a service collection. That covers Mediator, the application
 * services, and task strategies keyed by operation name. AddApplicationServices is the public
 * entry point: it adds Mediator, then chains the two private registration steps and returns the
 * same collection for further chaining. Most services are singletons, shared for the container's
 * lifetime. The registration and validation services and every task strategy are transient, so
 * each resolution gets a fresh instance.
 */
using Microsoft.Extensions.DependencyInjection;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Strategies.Tasks;
using Daldavex.Player.Domain.AggregateModels.Tasks;

namespace Daldavex.Player.Application.Extensions;

public static class DependencyInjectionExtensions
{
    public static IServiceCollection AddApplicationServices(this IServiceCollection serviceCollection)
    {
        // The order of registration here does not affect resolution, because services are only
        // built later when something asks for them.
        serviceCollection.AddMediator(options => options.ServiceLifetime = ServiceLifetime.Transient).RegisterApplicationServices().RegisterStrategies();
        return serviceCollection;
    }
    /// <summary>
    /// A singleton is created once and shared, so any state it keeps is visible to every consumer.
    /// A transient is rebuilt on each resolution, so its state does not carry over between
    /// resolutions.
    /// </summary>
    private static IServiceCollection RegisterApplicationServices(this IServiceCollection serviceCollection)
    {
        serviceCollection
            .AddSingleton<IEnvironmentService, EnvironmentService>()
            .AddSingleton<INotificationsService, NotificationsService>()
            .AddTransient<IRegistrationService, RegistrationService>()
            .AddSingleton<ISettingsNotificationService, SettingsNotificationService>()
            .AddSingleton<ISettingsProviderService, SettingsProviderService>()
            .AddTransient<IValidateMultimediaService, ValidateMultimediaService>()
            .AddTransient<IValidateWebAppsService, ValidateWebAppsService>()
            .AddSingleton<IPlaybackService,PlaybackService>()
            .AddSingleton<IAudioPlaybackService,AudioPlaybackService>()
            .AddSingleton<IWebAppsService,WebAppsService>()
            .AddSingleton<IProofOfDisplayCaptureTracker, ProofOfDisplayCaptureTracker>()
            .AddSingleton<IUserActionLogger, UserActionLogger>()
            .AddSingleton<IPlaylistMediaUrlResolutionService, PlaylistMediaUrlResolutionService>()
            .AddSingleton<IPlaylistMediaAvailabilityService, PlaylistMediaAvailabilityService>()
            .AddSingleton<IAudioPlaylistMediaUrlResolutionService, AudioPlaylistMediaUrlResolutionService>()
            .AddSingleton<IAudioPlaylistMediaAvailabilityService, AudioPlaylistMediaAvailabilityService>();
        return serviceCollection;
    }
    /// <summary>
    /// Each strategy is keyed by its operation's Name, so resolving ITaskStrategy with a task's
    /// operation name yields the matching strategy. As with unkeyed services, if two registrations
    /// shared a key, a single resolution would return the later one.
    /// </summary>
    private static IServiceCollection RegisterStrategies(this IServiceCollection serviceCollection)
    {
        serviceCollection.AddKeyedTransient<ITaskStrategy, FindDeviceTaskStrategy>(TaskOperations.FindDevice.Name);
        serviceCollection.AddKeyedTransient<ITaskStrategy, GetLogTaskStrategy>(TaskOperations.Log.Name);
        serviceCollection.AddKeyedTransient<ITaskStrategy, RestartPlayerTaskStrategy>(TaskOperations.RestartPlayer.Name);
        serviceCollection.AddKeyedTransient<ITaskStrategy, ScreenShotTaskStrategy>(TaskOperations.ScreenShot.Name);
        serviceCollection.AddKeyedTransient<ITaskStrategy, UpdateSoftwareTaskStrategy>(TaskOperations.UpdateSoftware.Name);
        serviceCollection.AddKeyedTransient<ITaskStrategy, GoToTaskStrategy>(TaskOperations.GoTo.Name);
        serviceCollection.AddKeyedTransient<ITaskStrategy, CleanAllTaskStrategy>(TaskOperations.CleanAll.Name);
        serviceCollection.AddKeyedTransient<ITaskStrategy, CleanLogTaskStrategy>(TaskOperations.CleanLog.Name);
        serviceCollection.AddKeyedTransient<ITaskStrategy, RestartAppTaskStrategy>(TaskOperations.RestartApp.Name);
        serviceCollection.AddKeyedTransient<ITaskStrategy, CleanAllMediaTaskStrategy>(TaskOperations.CleanAllMedia.Name);
        return serviceCollection;
    }
}
