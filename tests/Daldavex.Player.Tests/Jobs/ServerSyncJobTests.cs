using System.Net;
using System.Net.Sockets;
using System.Text;
using CmsServer;
using Daldavex.Player.Application.Commands.Player;
using Daldavex.Player.Application.Commands.Registration;
using Daldavex.Player.Application.DTOs.Licensing;
using Daldavex.Player.Application.DTOs.Registration;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Tasks;
using Daldavex.Player.Application.Services.Presentation;
using Daldavex.Player.Domain.AggregateModels.License;
using Daldavex.Player.Domain.AggregateModels.License.Events;
using Daldavex.Player.Domain.AggregateModels.Notifications;
using Daldavex.Player.Domain.AggregateModels.ScheduledTasks;
using Daldavex.Player.Domain.AggregateModels.Settings;
using Daldavex.Player.Domain.AggregateModels.Settings.Events;
using Daldavex.Player.Domain.AggregateModels.Status;
using TaskOperations = Daldavex.Player.Domain.AggregateModels.Tasks.TaskOperations;
using TaskStates = Daldavex.Player.Domain.AggregateModels.Tasks.TaskStates;
using Daldavex.Player.Tests.Support;

namespace Daldavex.Player.Tests.Jobs;

public class ServerSyncJobTests
{
    /// <summary>
    /// Starts a host and reports the connection as up before the test body runs. J23 starts its
    /// host without this so it can watch the first transitions itself.
    /// </summary>
    private static async Task<PlayerHost> OnlineAsync(bool registered = true)
    {
        var host = await PlayerHost.StartAsync(registered);
        await host.Get<INetworkService>().UpdateConnectionStateAsync(true);
        return host;
    }

    /// <summary>
    /// A signed header is the scheme, the device key and a comma, then the rest. The default key is
    /// the one the host is registered with, so after a registration the new key has to be passed.
    /// </summary>
    private static void AssertSigned(CmsRequest request, string deviceKey = PlayerHost.DeviceKey) =>
        Assert.StartsWith($"PRINOVIO-HMAC-SHA256 {deviceKey},", request.Authorization);

    // The settings the server hands over; the web API points back at the stand-in.
    private static string SettingsJson(PlayerHost host, int beatTime, int angle, int idleTime) =>
        $$"""
        {"BeatTime":{{beatTime}},"HardwareRotation":true,"HardwareAngleRotation":{{angle}},"AutoRestart":true,"AutoRestartTime":"04:30",
         "AutoLaunch":true,"IdleTime":{{idleTime}},"ShowNotifications":true,"ContentEventsLogging":true,"UserEventsLogging":true,
         "Width":1920,"Height":1080,"Name":"Lobby","WebServerProtocol":"http","WebServerUrl":"{{host.Cms.Host}}","WebServerPort":{{host.Cms.Port}}}
        """;

    /// <summary>
    /// ExpirationDate carries no offset. Callers move at least three days from now, so the expired
    /// or unexpired outcome holds in any time zone.
    /// </summary>
    private static string LicenseJson(string type, DateTime expiration) =>
        $$"""{"ProductType":"screen","LicenseType":"{{type}}","ExpirationDate":"{{expiration:yyyy-MM-ddTHH:mm:ss}}","LicenseState":"active"}""";

    [Fact]
    public async Task J2_registration_is_requested_then_confirmed_and_an_expired_code_changes_nothing()
    {
        // Unregistered, so the device key starts empty and registration requests go out unsigned.
        await using var host = await OnlineAsync(registered: false);
        var settings = host.Registry.For<SettingsCollection>();
        host.Cms.Respond("POST", "v2/account/autoRegistration", 200, """{"RegistrationState":2}""");

        // A reply with state 2 carries no credentials. The command must store nothing and open no
        // registration window.
        var expired = await host.Mediator.Send(new AutoRegistrationCommand("OLD-CODE"));

        Assert.Equal(2, expired.RegistrationState);
        Assert.Equal(string.Empty, settings[nameof(SettingsCollection.DeviceKey)]);
        Assert.Empty(host.Double<INavigationService>().Calls);

        // State 0 brings the short code. The window must open with it and with a URL ending in
        // "sc=" plus that code.
        host.Cms.Respond("POST", "v2/account/autoRegistration", 200, """{"RegistrationState":0,"SimplifiedCode":"ABC123"}""");
        var requested = await host.Mediator.Send(new AutoRegistrationCommand("CODE-1"));

        Assert.Equal(0, requested.RegistrationState);
        // Last(), because the earlier expired attempt went to the same path.
        var sent = host.Cms.RequestsTo("POST", "v2/account/autoRegistration").Last();
        Assert.Contains("\"RegistrationCode\":\"CODE-1\"", sent.Body);
        Assert.Null(sent.Authorization);
        var window = (RegistrationParameters)host.Double<INavigationService>().CallsTo("ShowRegistrationWindowAsync").Single()[0]!;
        Assert.Equal("ABC123", window.SimplifiedCode);
        Assert.EndsWith("sc=ABC123", window.RegistrationUrl);

        // Queued before the confirming call. Storing the registration publishes completion, which
        // fetches these server settings, and the checks below run as soon as Send returns.
        host.Cms.Respond("GET", "v2/serverSettings", 200, """{"BaseDomain":"example","CdnUrl":"http://cdn.example","WebsocketUrl":"ws://push.example","SettingsVersion":4}""");
        host.Cms.Respond("POST", "v2/account/autoRegistration", 200, $$"""
            {"RegistrationState":1,"DeviceKey":"new-key","DevicePassword":"new-pass","SettingsVersion":4,"LicenseVersion":"L1",
             "License":{{LicenseJson("commercial", DateTime.UtcNow.AddYears(1))}},"Settings":{{SettingsJson(host, 45, 0, 20)}}}
            """);
        // The registration timer polls from the dispatcher.
        AutoRegistrationResponse confirmed = null!;
        // The lambda assigns the result; null! only holds until RunAsync completes.
        await UiThread.RunAsync(async () => confirmed = await host.Mediator.Send(new AutoRegistrationCommand("CODE-1")));

        Assert.Equal(1, confirmed.RegistrationState);
        Assert.Equal("new-key", settings[nameof(SettingsCollection.DeviceKey)]);
        // Read by raw subkey name. The repository stores under the attribute's name when one is
        // set, so "Beat" holds BeatTime.
        Assert.Equal("new-pass", settings["DevicePass"]);
        Assert.Equal(45, settings["Beat"]);
        Assert.Equal(4, settings[nameof(SettingsCollection.SettingsVersion)]);
        Assert.Equal("commercial", host.Get<ILicenseRepository>().Load().LicenseType);
        Assert.Single(host.Double<INavigationService>().CallsTo("CloseRegistrationWindow"));
        // Completion is published: the server settings are fetched, signed with the new credentials, and stored.
        AssertSigned(host.Cms.RequestsTo("GET", "v2/serverSettings").Single(), "new-key");
        Assert.Equal("ws://push.example", settings[nameof(SettingsCollection.WebsocketUrl)]);
        // Completion must start the beat timer exactly once.
        Assert.Single(host.Double<IBeatTimerTask>().CallsTo("InitializeAsync"));
    }

    [Fact]
    public async Task J3_beat_is_signed_and_new_versions_raise_their_events_once()
    {
        await using var host = await OnlineAsync();
        // Both versions change in this reply, and the same reply answers the second beat. A
        // version already stored must not trigger a second fetch.
        host.Cms.Respond("PUT", "v2/status/beat", 200, """{"TaskChanged":true,"TaskVersion":"t-1","ScheduledTasksChanged":true,"ScheduledTasksVersion":"st-1"}""");
        // The duration arrives as the string "7" and must reach ShowAboutWindowAsync as the int 7.
        host.Cms.Respond("GET", "v2/tasks", 200, """{"Version":"t-1","Tasks":[{"TaskId":"T1","Operation":"FindDevice","Params":{"duration":"7"}}]}""");
        host.Cms.Respond("GET", "v2/scheduledTasks", 200, $$"""
            {"Version":"st-1","ScheduledTasks":[{"Operation":"RestartApp","ExecutionDate":"{{DateTime.UtcNow.AddDays(2):yyyy-MM-ddTHH:mm:ssZ}}"},
             {"Operation":"FindDevice","ExecutionDate":"{{DateTime.UtcNow.AddDays(1):yyyy-MM-ddTHH:mm:ssZ}}"}]}
            """);

        // The beat timer runs on the dispatcher.
        await UiThread.RunAsync(async () =>
        {
            await host.Mediator.Send(new BeatCommand());
            await host.Mediator.Send(new BeatCommand());
        });

        var beats = host.Cms.RequestsTo("PUT", "v2/status/beat");
        Assert.Equal(2, beats.Count);
        AssertSigned(beats[0]);
        // The first beat sends an empty TaskVersion because none is stored yet. The second sends
        // "t-1", taken from the first reply.
        Assert.Contains("\"TaskVersion\":\"\"", beats[0].Body);
        Assert.Contains("\"TaskVersion\":\"t-1\"", beats[1].Body);
        Assert.Equal("t-1", host.Get<IStatusRepository>().Load().TaskVersion);
        // Each new version raised its event once: the task ran and was reported, the scheduled tasks were stored.
        Assert.Single(host.Cms.RequestsTo("GET", "v2/tasks"));
        Assert.Equal([7], host.Double<INavigationService>().CallsTo("ShowAboutWindowAsync").Select(args => (int)args[0]!));
        Assert.Contains("\"TaskState\":1", host.Cms.RequestsTo("PUT", "v2/tasks/T1").Single().Body);
        Assert.Single(host.Cms.RequestsTo("GET", "v2/scheduledTasks"));
        Assert.Equal(["FindDevice", "RestartApp"], host.Get<IScheduledTasksRepository>().GetAll().Select(task => task.Operation.Name));
    }

    [Fact]
    public async Task J7_settings_changed_on_the_server_are_stored_and_raise_their_events()
    {
        await using var host = await OnlineAsync();
        // IdleTime -5 exercises the fallback to 15, angle 90 must reach Rotate, and beat 30 must
        // become the timer interval.
        host.Cms.Respond("GET", "v2/settings", 200, $$"""{"SettingsVersion":5,"Settings":{{SettingsJson(host, 30, 90, -5)}}}""");

        // Publishing the event drives the settings handler directly, without a beat.
        await host.Mediator.Publish(new SettingsVersionChangedEvent(3, 5));

        AssertSigned(host.Cms.RequestsTo("GET", "v2/settings").Single());
        var settings = host.Get<ISettingsRepository>().Load();
        Assert.Equal((30, 5, 5, "Lobby"), (settings.BeatTime, settings.SettingsVersion, settings.RemoteSettingsVersion, settings.DeviceName));
        // A zero or negative idle time falls back to 15.
        Assert.Equal(15, settings.IdleTime);
        Assert.Equal(5, host.Get<ISettingsProviderService>().PrivateSettings.SettingsVersion);
        Assert.Equal(TimeSpan.FromSeconds(30), host.Double<IBeatTimerTask>().CallsTo("set_Interval").Single()[0]);
        Assert.Equal(90, host.Double<IDisplayService>().CallsTo("Rotate").Single()[0]);
        // AutoRestartTime "04:30" becomes one trigger starting today at 04:30 local time.
        var restart = host.Double<ITaskSchedulerService>().CallsTo("EnableTask").Select(args => (Daldavex.Player.Application.DTOs.SystemScheduledTask)args[0]!)
            .Single(task => task.Name == "Zenvetra-AutoRestart");
        Assert.Equal(DateTime.Today.AddHours(4).AddMinutes(30), restart.Triggers.Single().StartDateTime);
    }

    [Fact]
    public async Task J20_licence_changes_reach_the_licence_state_and_wrong_credentials_clear_it()
    {
        await using var host = await OnlineAsync();
        await host.Get<IFileStorageService>().InitializeAsync(CancellationToken.None);
        var states = host.Double<ILicenseStateService>();

        host.Cms.Respond("GET", "v2/account/license", 200, LicenseJson("commercial", DateTime.UtcNow.AddDays(30)));
        // L1 is commercial with 30 days left and gives LicenseState(false, false). L2 is lab,
        // three days past, and gives (true, true).
        await host.Mediator.Publish(new LicenseVersionChangedEvent("L1"));
        host.Cms.Respond("GET", "v2/account/license", 200, LicenseJson("lab", DateTime.UtcNow.AddDays(-3)));
        await host.Mediator.Publish(new LicenseVersionChangedEvent("L2"));

        // Index 1 is the second fetch.
        AssertSigned(host.Cms.RequestsTo("GET", "v2/account/license")[1]);
        Assert.Equal([new LicenseState(false, false), new LicenseState(true, true)],
            states.CallsTo("RaiseLicenseStateChangedEvent").Select(args => (LicenseState)args[1]!));
        Assert.True(host.Get<ILicenseRepository>().Load().IsExpired);

        // On 401 WrongApiCredentials the licence turns inactive with an empty version, the device
        // key is cleared and the app restarts once.
        host.Cms.Respond("GET", "v2/account/license", 401, """{"Message":"WrongApiCredentials"}""");
        await host.Mediator.Publish(new LicenseVersionChangedEvent("L3"));

        // Still two, because the failed fetch raises no state change.
        Assert.Equal(2, states.CallsTo("RaiseLicenseStateChangedEvent").Count());
        var license = host.Get<ILicenseRepository>().Load();
        Assert.Equal(("inactive", ""), (license.LicenseState, license.LicenseVersion));
        Assert.Equal(string.Empty, host.Registry.For<SettingsCollection>()[nameof(SettingsCollection.DeviceKey)]);
        Assert.Single(host.Double<ISystemService>().CallsTo("RestartApplication"));
    }

    [Fact]
    public async Task J22_notifications_posted_to_the_control_service_are_processed_like_pushed_ones()
    {
        await using var host = await OnlineAsync();
        host.Cms.Respond("GET", "v2/settings", 200, $$"""{"SettingsVersion":7,"Settings":{{SettingsJson(host, 60, 0, 15)}}}""");
        // The control service is started from the dispatcher, as after registration, and works there.
        await UiThread.RunAsync(async () =>
        {
            var port = FreePort();
            var control = host.Get<IControlService>();
            control.Start(port);
            // Every action is posted to the root path.
            using var client = new HttpClient { BaseAddress = new Uri($"http://localhost:{port}/") };

            async Task<HttpStatusCode> PostAsync(string action, string parameters)
            {
                // Params is the parameters' JSON serialized again as a string, so the service
                // receives a string to parse, not an object.
                var body = $$$"""{"Action":"{{{action}}}","Data":{"Action":"{{{action}}}","Params":{{{System.Text.Json.JsonSerializer.Serialize(parameters)}}}}}""";
                var response = await client.PostAsync("", new StringContent(body, Encoding.UTF8, "application/json"));
                return response.StatusCode;
            }

            Assert.Equal(HttpStatusCode.OK, await PostAsync("UpdateSettings", """{"SettingsVersion":"7"}"""));
            // Inside the task, Params is again a JSON string holding the duration 4.
            Assert.Equal(HttpStatusCode.OK, await PostAsync("Task", """{"TaskId":"T9","Operation":"FindDevice","Params":"{\"duration\":\"4\"}"}"""));
            // An unknown action still answers 200.
            Assert.Equal(HttpStatusCode.OK, await PostAsync("Dance", "{}"));
            // A body of "null" is refused with 400.
            Assert.Equal(HttpStatusCode.BadRequest, (await client.PostAsync("", new StringContent("null"))).StatusCode);
            control.Stop();
        });

        var settings = host.Get<ISettingsRepository>().Load();
        Assert.Equal((60, 7), (settings.BeatTime, settings.SettingsVersion));
        Assert.Equal([4], host.Double<INavigationService>().CallsTo("ShowAboutWindowAsync").Select(args => (int)args[0]!));
        Assert.Contains("\"TaskState\":1", host.Cms.RequestsTo("PUT", "v2/tasks/T9").Single().Body);
        // Only two v2 calls besides notifications: the settings fetch for version 7 and the T9
        // report. A posted task carries its data, so no GET v2/tasks follows.
        Assert.Equal(2, host.Cms.Requests.Count(request => request.Path.Contains("/v2/") && !request.Path.Contains("notifications")));
    }

    [Fact]
    public async Task J23_network_changes_publish_the_event_and_its_handlers_report_and_alert()
    {
        await using var host = await PlayerHost.StartAsync();
        var scheduled = host.Get<IScheduledTasksRepository>();
        // Two tasks are already past due, one is due tomorrow and one in 20 seconds. Only those
        // past due when the connection comes up are handled.
        scheduled.Create(new ScheduledTask(TaskOperations.RestartApp, DateTime.UtcNow.AddHours(-2), new() { ["at"] = "night" }));
        scheduled.Create(new ScheduledTask(TaskOperations.FindDevice, DateTime.UtcNow.AddHours(-1), new()));
        scheduled.Create(new ScheduledTask(TaskOperations.Log, DateTime.UtcNow.AddDays(1), new()));
        scheduled.Create(new ScheduledTask(TaskOperations.CleanLog, DateTime.UtcNow.AddSeconds(20), new()));
        scheduled.UnitOfWork.SaveChanges();
        var alerts = new List<bool>();
        host.Get<INotificationsService>().OnAlertsUpdated += (_, alert) => alerts.Add(alert.InternetActivityAlert);
        var network = host.Get<INetworkService>();

        await network.UpdateConnectionStateAsync(true);
        // A repeated true is no change: it adds no alert and sends no second InternetUp.
        await network.UpdateConnectionStateAsync(true);
        await network.UpdateConnectionStateAsync(false);

        // Up clears the alert (false) and down sets it (true).
        Assert.Equal([false, true], alerts);
        var internetUp = host.Cms.RequestsTo("POST", "v2/notifications").Single();
        AssertSigned(internetUp);
        Assert.Contains("\"EventId\":\"InternetUp\"", internetUp.Body);
        // The two due tasks are reported (still New, so expired) and removed; those not yet due stay.
        var report = host.Cms.RequestsTo("POST", "v2/scheduledTasks").Single();
        AssertSigned(report);
        Assert.Contains("\"Operation\":\"RestartApp\"", report.Body);
        Assert.Contains("\"Operation\":\"FindDevice\"", report.Body);
        Assert.Contains($"\"TaskState\":{TaskStates.Expired.Id}", report.Body);
        Assert.Equal(["Log", "CleanLog"], scheduled.GetAll().Select(task => task.Operation.Name));
        // Offline, the InternetDown event is kept to be sent later.
        Assert.Equal(["InternetDown"], host.Get<INotificationsRepository>().GetAll().Select(notification => notification.EventId));
    }

    /// <summary>
    /// Binding port 0 lets the system pick a free port. It is released before the control service
    /// binds it, so it is only known free at this call.
    /// </summary>
    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
