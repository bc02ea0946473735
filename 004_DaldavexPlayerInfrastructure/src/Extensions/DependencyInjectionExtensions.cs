/*
 * Registers the infrastructure layer's services with the Microsoft dependency injection container
 * through one chain, started by AddInfrastructureServices, that calls private helpers for API
 * services, the LiteDB-backed aggregate context, repositories, mappers and other infrastructure
 * services. Lifetimes differ: mappers, REST clients, the database and some stateful services are
 * singletons, while most services and repositories are transient. The REST client and database
 * factories run lazily on first resolution. At that point settings are refreshed and read once,
 * and the resulting base URLs and credentials stay fixed for the singleton's lifetime. Apart from
 * the static AggregateContext.AddEntitySettings call, nothing runs during registration itself.
 */
using System.Reflection;
using System.Web;
using Daldavex.Player.Application.Mapping;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Application.Services.Infrastructure.Tasks;
using Daldavex.Player.Application.Tools;
using Daldavex.Player.Domain.AggregateModels.AudioPlaylists;
using Daldavex.Player.Domain.AggregateModels.License;
using Daldavex.Player.Domain.AggregateModels.Media;
using Daldavex.Player.Domain.AggregateModels.Notifications;
using Daldavex.Player.Domain.AggregateModels.Playlists;
using Daldavex.Player.Domain.AggregateModels.ProofOfDisplayEvidences;
using Daldavex.Player.Domain.AggregateModels.ProofOfPlayStats;
using Daldavex.Player.Domain.AggregateModels.ScheduledAudioPlaylists;
using Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists;
using Daldavex.Player.Domain.AggregateModels.ScheduledTasks;
using Daldavex.Player.Domain.AggregateModels.SessionStats;
using Daldavex.Player.Domain.AggregateModels.Settings;
using Daldavex.Player.Domain.AggregateModels.Status;
using Daldavex.Player.Domain.AggregateModels.Tasks;
using Daldavex.Player.Domain.AggregateModels.WebApps;
using Daldavex.Player.Domain.SeedWork;
using Daldavex.Player.Infrastructure.AggregateDataContext;
using Daldavex.Player.Infrastructure.AggregateRepositories;
using Daldavex.Player.Infrastructure.Mapping;
using Daldavex.Player.Infrastructure.Services;
using Daldavex.Player.Infrastructure.Services.Api;
using Daldavex.Player.Infrastructure.Services.Tasks;
using Daldavex.Player.Infrastructure.Tools;
using LiteDB;
using log4net;
using Mediator;
using Microsoft.Extensions.DependencyInjection;
using Quartz;
using RestSharp;
using RestSharp.Authenticators;
using RestSharp.Serializers.NewtonsoftJson;

namespace Daldavex.Player.Infrastructure.Extensions
{
    /// <summary>
    /// .NET Core's IoC container provides a simple default implementation which only supports constructor injection.
    /// This means that, by default, types must have exactly one constructor and all dependencies must be registered with the container.
    /// </summary>
    public static class DependencyInjectionExtensions
    {
        /// <summary>
        /// Injects all infrastructure services.
        /// </summary>
        /// <param name="serviceCollection"></param>
        /// <returns></returns>
        public static IServiceCollection AddInfrastructureServices(
            this IServiceCollection serviceCollection)
        {
            // Injeta os serviços da infraestrutura.
            serviceCollection
                .AddApiServices()
                .AddAggregateContext()
                .AddAggregateRepositories()
                .RegisterMappers()
                .RegisterInfrastructureServices()
                .AddSingleton<IControlService, ControlService>()
                .AddSingleton<IStatsTimerTask, StatsTimerTask>()
                .AddSingleton<IProofOfDisplayEvidencesTimerTask, ProofOfDisplayEvidencesTimerTask>()
                .AddHttpClient();

            // The same collection is returned so callers can keep chaining registrations.
            return serviceCollection;
        }

        /// <summary>
        /// Injects all mappers.
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        private static IServiceCollection RegisterMappers(
            this IServiceCollection container)
        {
            // Singletons, so one mapper instance of each kind is shared by every consumer for the
            // life of the container.
            container.AddSingleton<IAudioPlaylistStructureMapper, AudioPlaylistStructureMapper>();
            container.AddSingleton<IPlaylistStructureMapper, PlaylistStructureMapper>();
            container.AddSingleton<IPlaylistDtoMapper, PlaylistDtoMapper>();
            container.AddSingleton<IAudioPlaylistDtoMapper, AudioPlaylistDtoMapper>();
            container.AddSingleton<ITemplateApiMapper, TemplateApiMapper>();

            return container;
        }

        /// <summary>
        /// Injects infrastructure services
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        private static IServiceCollection RegisterInfrastructureServices(
            this IServiceCollection container)
        {
            // Transient registrations give each consumer, and each resolution, a new instance.
            container.AddTransient<IDownloadService, DownloadService>();
            container.AddTransient<IUploadService, UploadService>();
            container.AddTransient<IWebAppExtractionService, WebAppExtractionService>();
            container.AddTransient<ICryptoTool, CryptoTool>();
            // The unkeyed client is the default IApiRestClient. Its options are built only when it
            // is first resolved, not here.
            container.AddSingleton<IApiRestClient>(serviceProvider => new ApiRestClient(CreateRestClientOptions(serviceProvider)));
            // Keyed singletons are returned only when a consumer asks for IApiRestClient with this
            // exact key string. A plain request still gets the unkeyed client above.
            container.AddKeyedSingleton<IApiRestClient>("StatsRestClient",
                (serviceProvider, _) => new ApiRestClient(CreateStatsRestClientOptions(serviceProvider)));
            // The key for this client is a different string, so all three clients coexist as
            // separate singletons.
            container.AddKeyedSingleton<IApiRestClient>("AudienceMeasurementRestClient",
                (serviceProvider, _) => new ApiRestClient(CreateAudienceMeasurementRestClientOptions(serviceProvider)));
           
            // Each resolution wraps a log4net logger named after the Log4NetLoggerService type.
            // Every service therefore logs under that one logger name rather than its own.
            container.AddTransient<ILoggerService>(_ => new Log4NetLoggerService(LogManager.GetLogger(typeof(Log4NetLoggerService))));
            container.AddTransient<ILoggerFactory, LoggerFactory>();

            container.AddSingleton<ISchedulerService, SchedulerService>();
            // Adds Quartz's scheduling services, which the singleton SchedulerService above can
            // resolve.
            container.AddQuartz();

            container.AddSingleton<INetworkService, NetworkService>();
            container.AddTransient<INetworkStateTimerTask, NetworkStateTimerTask>();
            container.AddTransient<IQueueCheckerTimerTask, QueueCheckerTimerTask>();
            container.AddTransient<IAutoRegistrationTimerTask, AutoRegistrationTimerTask>();
            // Unlike the neighbouring timer tasks, this one is a singleton, so every consumer
            // shares one instance and its state.
            container.AddSingleton<IBeatTimerTask, BeatTimerTask>();
            container.AddTransient<INotificationsTimerTask, NotificationsTimerTask>();
            container.AddTransient<IPushNotificationsServiceTimerTask, PushNotificationsServiceTimerTask>();
            container.AddTransient<ITaskSchedulerService, TasksSchedulerService>();

            container.AddSingleton<IUserActivityService, UserActivityService>();

            container.AddSingleton<IDisplayService, DisplayService>();
            container.AddTransient<ISystemService, SystemService>();
            
            container.AddTransient<IQRGeneratorService, QrGeneratorService>();

            container.AddTransient<ICameraSnapshotClient, CameraSnapshotClient>();
            container.AddTransient<IProofOfDisplayService, ProofOfDisplayService>();
            
            container.AddTransient<IFileStorageService, FileStorageService>();
            container.AddTransient<IDownloadsWorkerService, DownloadsWorkerService>();

            return container;
        }

        /// <summary>
        /// Injetar os serviços de interface com a API.
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        private static IServiceCollection AddApiServices(
            this IServiceCollection container)
        {
            container.AddTransient<IAccountService, AccountService>();
            container.AddTransient<IAudioContentService, AudioContentService>();
            container.AddTransient<IContentService, ContentService>();
            container.AddTransient<IFontsService, FontsService>();
            container.AddTransient<IMultimediaService, MultimediaService>();
            container.AddTransient<IWebAppsApiService, WebAppsApiService>();
            // Fully qualified so that the Api interface and implementation are the ones bound,
            // since the short names alone could be ambiguous across the imported namespaces.
            container.AddTransient<Application.Services.Infrastructure.Api.INotificationsService, Services.Api.NotificationsService>();
            container.AddTransient<IPlaylistsService, PlaylistsService>();
            container.AddTransient<IRestrictionsService, RestrictionsService>();
            container.AddTransient<IServerSettingsService, ServerSettingsService>();
            container.AddTransient<ISettingsService, SettingsService>();
            container.AddTransient<ISoftwareService, SoftwareService>();
            container.AddTransient<IStatusService, StatusService>();
            container.AddTransient<ITasksService, TasksService>();
            container.AddTransient<IStatsService, StatsService>();
            container.AddTransient<IScheduledTasksService, ScheduledTasksService>();
            container.AddTransient<IAudioPlaylistsService, AudioPlaylistsService>();
            container.AddTransient<IAudienceMeasurementService, AudienceMeasurementService>();
            container.AddTransient<IProofOfDisplayApiService, ProofOfDisplayApiService>();

            return container;
        }

        /// <summary>
        /// Registers the aggregate context.
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        private static IServiceCollection AddAggregateContext(
            this IServiceCollection container)
        {
            // Runs immediately at registration time, once per call to AddInfrastructureServices.
            // That is before the database singleton can be created, since the database is only
            // built on first resolve.
            AggregateContext.AddEntitySettings();

            // A single LiteDatabase is opened on first resolve and shared by every transient
            // context and repository for the container's lifetime.
            container.AddSingleton<ILiteDatabase>(_ => new LiteDatabase(GetLiteDbConnectionString()));
            
            // Each resolution builds a new context over the shared database and the mediator; both
            // must already be registered or GetRequiredService throws.
            container.AddTransient(serviceProvider =>
                new AggregateContext(serviceProvider.GetRequiredService<ILiteDatabase>(), serviceProvider.GetRequiredService<IMediator>()));

            // IUnitOfWork is also transient, but the container builds it through
            // AggregateContext's constructor, not the factory above. So each resolution yields a
            // different instance from any context resolved directly.
            container.AddTransient<IUnitOfWork, AggregateContext>();

            return container;
        }

        /// <summary>
        /// Adds the aggregate repositories.
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        private static IServiceCollection AddAggregateRepositories(
            this IServiceCollection container)
        {
            container.AddTransient<IPlaylistsRepository, PlaylistsRepository>();
            container.AddTransient<IMultimediaRepository, MultimediaRepository>();
            container.AddTransient<IWebAppsRepository, WebAppsRepository>();
            container.AddTransient<ILicenseRepository, LicenseRepository>();
            container.AddTransient<INotificationsRepository, NotificationsRepository>();
            container.AddTransient<ISettingsRepository, SettingsRepository>();
            container.AddTransient<IStatusRepository, StatusRepository>();
            container.AddTransient<ITasksRepository, TasksRepository>();
            container.AddTransient<IProofOfDisplayEvidencesRepository, ProofOfDisplayEvidencesRepository>();
            container.AddTransient<IProofOfPlayStatsRepository, ProofOfPlayStatsRepository>();
            container.AddTransient<ISessionStatsRepository, SessionStatsRepository>();
            container.AddTransient<IAudioPlaylistsRepository, AudioPlaylistsRepository>();
            container.AddTransient<IScheduledPlaylistsRepository, ScheduledPlaylistsRepository>();
            container.AddTransient<IScheduledAudioPlaylistsRepository, ScheduledAudioPlaylistsRepository>();
            container.AddTransient<IScheduledTasksRepository, ScheduledTasksRepository>();

            return container;
        }

        /// <summary>
        /// Creates the rest client options.
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <returns></returns>
        private static RestClientOptions CreateRestClientOptions(IServiceProvider serviceProvider)
        {
            // GetRequiredService throws InvalidOperationException if either service is not
            // registered, which surfaces when the client is first resolved.
            var settingsProviderService = serviceProvider.GetRequiredService<ISettingsProviderService>();
            var mediator = serviceProvider.GetRequiredService<IMediator>();
            
            // Refresh runs before reading, so the client is built from the currently stored
            // settings. Because the client is a singleton, this happens only once.
            settingsProviderService.Refresh();

            var uriBuilder = new UriBuilder
            {
                Scheme = settingsProviderService.Settings.WebScheme,
                Host = settingsProviderService.Settings.WebHost,
                Port = settingsProviderService.Settings.WebPort,
            };
            // Each request is signed with the device key and password. Only this main client
            // carries the AuthorizationExceptionInterceptor, which receives the settings provider
            // and mediator.
            var options = new RestClientOptions(uriBuilder.Uri)
            {
                Authenticator = new PrinovioHmacSha256Authenticator(
                    settingsProviderService.PrivateSettings.DeviceKey,
                    settingsProviderService.PrivateSettings.DevicePassword),
                Interceptors =
                [
                    new AuthorizationExceptionInterceptor(settingsProviderService, mediator)
                ]
            };

            return options;
        }

        /// <summary>
        /// Builds the options for the keyed stats client from the same settings as the main client,
        /// but with a derived host and no interceptor.
        /// </summary>
        private static RestClientOptions CreateStatsRestClientOptions(IServiceProvider serviceProvider)
        {
            var settingsProviderService = serviceProvider.GetRequiredService<ISettingsProviderService>();

            settingsProviderService.Refresh();

            var settingsWebHost = settingsProviderService.Settings.WebHost;
            // The scheme is always https and no port is set, so UriBuilder leaves the port at -1
            // and the https default port applies whatever WebPort holds.
            var uriBuilder = new UriBuilder
            {
                Scheme = "https",
                Host = settingsWebHost?.Replace("apiscreens", "apistats"),
            };
            var options = new RestClientOptions(uriBuilder.Uri)
            {
                Authenticator = new PrinovioHmacSha256Authenticator(
                    settingsProviderService.PrivateSettings.DeviceKey,
                    settingsProviderService.PrivateSettings.DevicePassword),
            };

            return options;
        }

        /// <summary>
        /// Builds the options for the audience measurement client with no authenticator or
        /// interceptor.
        /// </summary>
        private static RestClientOptions CreateAudienceMeasurementRestClientOptions(IServiceProvider serviceProvider)
        {
            var settingsProviderService = serviceProvider.GetRequiredService<ISettingsProviderService>();

            settingsProviderService.Refresh();

            // A null, empty or whitespace-only AudienceControllerHost falls back to plain http on
            // localhost port 9912. Otherwise the stored value is used whole as the base URL.
            var baseUrl = string.IsNullOrWhiteSpace(settingsProviderService.Settings.AudienceControllerHost)
                ? "http://localhost:9912"
                : settingsProviderService.Settings.AudienceControllerHost;

            return new RestClientOptions(baseUrl);
        }

        private static string GetLiteDbConnectionString()
        {
            // The database file sits in the directory of the executing assembly. Location is
            // turned into a Uri and then into a local path so that DirectoryName can be taken from
            // it.
            var applicationDirectory = new FileInfo(new Uri(Assembly.GetExecutingAssembly().Location).LocalPath).DirectoryName;
            // For an assembly in C:\App, this gives
            // Filename='C:\App\prinovio.db';Connection='shared'. LiteDB's shared mode lets more
            // than one process open the same file.
            var connectionString = $@"Filename='{Path.Combine(applicationDirectory!, "prinovio.db")}';Connection='shared'";
            return connectionString;
        }
    }
}
