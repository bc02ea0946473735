using CmsServer;
using Daldavex.Player.Application.Extensions;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Tasks;
using Daldavex.Player.Application.Services.Presentation;
using Daldavex.Player.Domain.AggregateModels.License;
using Daldavex.Player.Domain.AggregateModels.Settings;
using Daldavex.Player.Domain.AggregateModels.Status;
using Daldavex.Player.Infrastructure.Extensions;
using Daldavex.Player.Infrastructure.Services.Api;
using LiteDB;
using Mediator;
using Microsoft.Extensions.DependencyInjection;
using Quartz;
using RestSharp;

namespace Daldavex.Player.Tests.Support;

/// <summary>
/// The player's container as the program builds it (AddApplicationServices and
/// AddInfrastructureServices), on a temporary LiteDB file and storage folder, talking to the
/// server stand-in. Only what needs Windows is replaced: the registry by InMemoryRegistry and the
/// Windows-bound and presentation services by recording doubles.
/// </summary>
public sealed class PlayerHost : IAsyncDisposable
{
    public const string DeviceKey = "device-key";
    public const string DevicePassword = "device-password";

    private readonly Dictionary<Type, object> _doubles = [];
    private readonly string _schedulerName = $"player-{Guid.NewGuid():N}";
    private static readonly object MapperLock = new();

    private PlayerHost(CmsStandIn cms, string folder)
    {
        Cms = cms;
        Folder = folder;
    }

    public CmsStandIn Cms { get; }
    public string Folder { get; }
    public InMemoryRegistry Registry { get; } = new();
    public ServiceProvider Services { get; private set; } = null!;
    public IMediator Mediator => Services.GetRequiredService<IMediator>();

    public Recorder<T> Double<T>() where T : class => (Recorder<T>)_doubles[typeof(T)];

    public T Get<T>() where T : notnull => Services.GetRequiredService<T>();

    /// <summary>
    /// A registered player has its credentials in the settings; an unregistered one has none.
    /// </summary>
    public static async Task<PlayerHost> StartAsync(bool registered = true, Action<IServiceCollection>? configure = null)
    {
        var folder = Directory.CreateTempSubdirectory("daldavex-").FullName;
        var host = new PlayerHost(await CmsStandIn.StartAsync(), folder);

        var settings = host.Registry.For<SettingsCollection>();
        settings[nameof(SettingsCollection.WebScheme)] = "http";
        settings[nameof(SettingsCollection.WebHost)] = host.Cms.Host;
        settings[nameof(SettingsCollection.WebPort)] = host.Cms.Port;
        settings[nameof(SettingsCollection.StorageLocation)] = folder;
        settings[nameof(SettingsCollection.AudienceControllerHost)] = host.Cms.BaseUrl;
        settings[nameof(SettingsCollection.DeviceKey)] = registered ? DeviceKey : string.Empty;
        settings["DevicePass"] = registered ? DevicePassword : string.Empty;

        // AddInfrastructureServices configures the process-wide BsonMapper.Global, as the program
        // does once; each host does it on a fresh mapper of its own.
        IServiceCollection services;
        BsonMapper mapper;
        lock (MapperLock)
        {
            BsonMapper.Global = new BsonMapper();
            services = new ServiceCollection().AddApplicationServices().AddInfrastructureServices();
            mapper = BsonMapper.Global;
        }

        services.AddSingleton(host.Registry);
        services.AddTransient<ISettingsRepository, InMemorySettingsRepository>();
        services.AddTransient<IStatusRepository, InMemoryStatusRepository>();
        services.AddTransient<ILicenseRepository, InMemoryLicenseRepository>();
        services.AddSingleton<ILiteDatabase>(_ => new LiteDatabase($"Filename={Path.Combine(folder, "player.db")};Connection=shared", mapper));
        // The stats client is fixed to https on port 443; here it goes to the stand-in, signed the same way.
        services.AddKeyedSingleton<IApiRestClient>("StatsRestClient", (_, _) => new ApiRestClient(
            new RestClientOptions(host.Cms.BaseUrl) { Authenticator = new PrinovioHmacSha256Authenticator(DeviceKey, DevicePassword) }));
        // Quartz keeps the container's logger factory in a static; one no container disposes outlives every host.
        services.AddSingleton<Microsoft.Extensions.Logging.ILoggerFactory>(Microsoft.Extensions.Logging.Abstractions.NullLoggerFactory.Instance);
        // Quartz also keeps its schedulers by name process-wide: each host has one of its own, shut down with it.
        services.AddQuartz(quartz => quartz.SchedulerName = host._schedulerName);

        host.Fake<ISystemService>(services);
        host.Fake<IDisplayService>(services);
        host.Fake<ITaskSchedulerService>(services);
        host.Fake<IUserActivityService>(services);
        host.Fake<IProofOfDisplayService>(services);
        host.Fake<IQRGeneratorService>(services);
        host.Fake<INetworkStateTimerTask>(services);
        host.Fake<IQueueCheckerTimerTask>(services);
        host.Fake<IAutoRegistrationTimerTask>(services);
        host.Fake<IBeatTimerTask>(services);
        host.Fake<INotificationsTimerTask>(services);
        host.Fake<IPushNotificationsServiceTimerTask>(services);
        host.Fake<IStatsTimerTask>(services);
        host.Fake<IProofOfDisplayEvidencesTimerTask>(services);
        host.Fake<INavigationService>(services);
        host.Fake<IWebViewService>(services);
        host.Fake<ILicenseStateService>(services);
        host.Fake<IMediaPlayerService>(services);
        host.Fake<IDrawingService>(services);
        host.Fake<IFormsService>(services);

        configure?.Invoke(services);
        host.Services = services.BuildServiceProvider();
        return host;
    }

    private void Fake<T>(IServiceCollection services) where T : class
    {
        var (fake, recorder) = Recorder<T>.Create();
        _doubles[typeof(T)] = recorder;
        services.AddSingleton(fake);
    }

    public async ValueTask DisposeAsync()
    {
        if (await Services.GetRequiredService<ISchedulerFactory>().GetScheduler(_schedulerName) is { } scheduler) await scheduler.Shutdown();
        await Services.DisposeAsync();
        await Cms.DisposeAsync();
        // Fire-and-forget work of the player (download notices) may still be closing its files.
        for (var attempt = 1; ; attempt++)
        {
            try
            {
                Directory.Delete(Folder, true);
                return;
            }
            catch (IOException) when (attempt < 20)
            {
                await Task.Delay(100);
            }
        }
    }
}
