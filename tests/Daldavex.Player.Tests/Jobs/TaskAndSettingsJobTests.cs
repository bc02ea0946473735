using System.Globalization;
using Daldavex.Player.Application.Commands.Player;
using Daldavex.Player.Application.Commands.Settings;
using Daldavex.Player.Application.DTOs.Settings;
using Daldavex.Player.Application.DTOs.WebMessages;
using Daldavex.Player.Application.Extensions;
using Daldavex.Player.Application.Queries.About;
using Daldavex.Player.Application.Queries.Settings;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Tasks;
using Daldavex.Player.Application.Services.Presentation;
using Daldavex.Player.Domain.AggregateModels.License;
using Daldavex.Player.Domain.AggregateModels.ScheduledTasks;
using Daldavex.Player.Domain.AggregateModels.Settings;
using Daldavex.Player.Domain.AggregateModels.Status;
using Daldavex.Player.Domain.AggregateModels.Tasks;
using Daldavex.Player.Tests.Support;
using FluentValidation;
using Newtonsoft.Json.Linq;
using Quartz;
using Quartz.Impl.Matchers;
using Task = System.Threading.Tasks.Task;
using StatusAggregate = Daldavex.Player.Domain.AggregateModels.Status.Status;
using UpdateSettingsCommand = Daldavex.Player.Application.Commands.Settings.UpdateSettingsCommand;

namespace Daldavex.Player.Tests.Jobs;

public class TaskAndSettingsJobTests
{
    /// <summary>
    /// Every signed request starts with this scheme; the device key follows.
    /// </summary>
    private const string Signed = "PRINOVIO-HMAC-SHA256 ";

    [Fact]
    public async Task J8_remote_tasks_run_their_strategies_and_report_their_states_and_an_unknown_operation_is_unsupported()
    {
        await using var host = await PlayerHost.StartAsync();
        // t-3 names a known operation with null params and is still reported Unsupported. t-4's
        // operation is unknown: it is reported but never stored.
        host.Cms.Respond("GET", "v2/tasks", 200, """
            {"Version":"7","Tasks":[
              {"TaskId":"t-1","Operation":"GoTo","Params":{"itemId":"42"}},
              {"TaskId":"t-2","Operation":"FindDevice","Params":{"duration":"5"}},
              {"TaskId":"t-3","Operation":"ScreenOn","Params":null},
              {"TaskId":"t-4","Operation":"Teleport","Params":null}]}
            """);
        var goneTo = new List<int>();
        host.Get<IPlaybackService>().GoToItemExecuted += (_, itemId) => goneTo.Add(itemId);

        // The beat that brings a new task version runs on the dispatcher.
        await UiThread.RunAsync(() => ChangeStatusAsync(host, status => status.SetTaskVersion("7")));

        Assert.Equal([42], goneTo);
        Assert.Equal([5], host.Double<INavigationService>().CallsTo("ShowAboutWindowAsync").Select(args => (int)args[0]!));
        Assert.Equal(TaskStates.Done.Id, ReportedState(host, "v2/tasks/t-1"));
        Assert.Equal(TaskStates.Done.Id, ReportedState(host, "v2/tasks/t-2"));
        Assert.Equal(TaskStates.Unsupported.Id, ReportedState(host, "v2/tasks/t-3"));
        Assert.Equal(TaskStates.Unsupported.Id, ReportedState(host, "v2/tasks/t-4"));
        var tasks = host.Get<ITasksRepository>();
        Assert.Equal([TaskStates.Done, TaskStates.Done, TaskStates.Unsupported], new[] { "t-1", "t-2", "t-3" }.Select(id => tasks.GetSingleById(id).State));
        Assert.False(tasks.Exists(task => task.TaskId == "t-4"));
    }

    [Fact]
    public async Task J9_scheduled_tasks_are_scheduled_and_when_due_executed_and_reported()
    {
        await using var host = await PlayerHost.StartAsync();
        // Midnight UTC two days ahead, so each trigger's next fire time equals this value exactly.
        var due = DateTime.UtcNow.Date.AddDays(2);
        // Teleport is not stored, which leaves two scheduled jobs.
        host.Cms.Respond("GET", "v2/scheduledTasks", 200, $$$"""
            {"Version":"3","ScheduledTasks":[
              {"Operation":"GoTo","ExecutionDate":"{{{due:O}}}","Params":{"itemId":"7"}},
              {"Operation":"FindDevice","ExecutionDate":"{{{due:O}}}","Params":{"duration":"8"}},
              {"Operation":"Teleport","ExecutionDate":"{{{due:O}}}","Params":{}}]}
            """);
        var goneTo = new List<int>();
        host.Get<IPlaybackService>().GoToItemExecuted += (_, itemId) => goneTo.Add(itemId);

        // On a device set to Thai, whose calendar counts other years, the server still gets Gregorian dates.
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("th-TH");
        // Restored in finally so a failing call cannot leave the culture changed for later tests.
        try { await ChangeStatusAsync(host, status => status.SetScheduledTasksVersion("3")); }
        finally { CultureInfo.CurrentCulture = culture; }

        // The startDate year must be the Gregorian UTC year whatever the current culture.
        Assert.StartsWith($"?startDate={DateTime.UtcNow.Year}-", host.Cms.RequestsTo("GET", "v2/scheduledTasks").Single().Query);
        Assert.Equal(["FindDevice", "GoTo"], host.Get<IScheduledTasksRepository>().GetAll().Select(task => task.Operation.Name).Order());
        var scheduler = await host.Get<ISchedulerFactory>().GetScheduler();
        // One job per stored scheduled task, all in this group.
        var jobs = await scheduler.GetJobKeys(GroupMatcher<JobKey>.GroupEquals("TaskScheduleGroup"));
        Assert.Equal(2, jobs.Count);
        foreach (var job in jobs)
        {
            Assert.Equal(due, (await scheduler.GetTriggersOfJob(job)).Single().GetNextFireTimeUtc()!.Value.UtcDateTime);
            // Due now: Quartz runs the same job its trigger would run.
            var reports = host.Cms.RequestsTo("POST", "v2/scheduledTasks").Count;
            await scheduler.TriggerJob(job);
            await WaitUntilAsync(() => host.Cms.RequestsTo("POST", "v2/scheduledTasks").Count > reports);
        }
        // Shut down so no job outlives the host.
        await scheduler.Shutdown();

        Assert.Equal([7], goneTo);
        Assert.Equal([8], host.Double<INavigationService>().CallsTo("ShowAboutWindowAsync").Select(args => (int)args[0]!));
        var reported = host.Cms.RequestsTo("POST", "v2/scheduledTasks").Select(request =>
        {
            Assert.StartsWith(Signed, request.Authorization);
            var report = JArray.Parse(request.Body).Single();
            // Each report holds exactly one task, with one parameter.
            return ((string?)report["Operation"], (int)report["TaskState"]!, report["Params"]!.Count());
        });
        Assert.Equal([("FindDevice", TaskStates.Done.Id, 1), ("GoTo", TaskStates.Done.Id, 1)], reported.Order());
        // Executed tasks are removed from the repository.
        Assert.Empty(host.Get<IScheduledTasksRepository>().GetAll());
    }

    [Fact]
    public async Task J16_web_interactions_reach_the_system_and_display_services()
    {
        await using var host = await PlayerHost.StartAsync();
        host.Registry.For<SettingsCollection>()[nameof(SettingsCollection.HideOnMouseInteraction)] = true;

        await SendWebMessageAsync(host, """{"Type":"InteractionExecuted","Message":{"Id":"b1","Action":"openurl","Param1":"https://example.org/menu"}}""");
        await SendWebMessageAsync(host, """{"Type":"InteractionExecuted","Message":{"Id":"b2","Action":"launchapp","Param1":"notepad.exe"}}""");
        // Action names are matched by case: "OpenUrl" does nothing, so only the first URL is
        // opened.
        await SendWebMessageAsync(host, """{"Type":"InteractionExecuted","Message":{"Id":"b3","Action":"OpenUrl","Param1":"https://example.org/ignored"}}""");
        await SendWebMessageAsync(host, """{"Type":"GeneralInteractionExecuted"}""");

        var system = host.Double<ISystemService>();
        Assert.Equal(["https://example.org/menu"], system.CallsTo("OpenUrl").Select(args => (string)args[0]!));
        Assert.Equal(["notepad.exe"], system.CallsTo("LaunchApp").Select(args => (string)args[0]!));
        Assert.Single(host.Double<IDisplayService>().CallsTo("InteractionOccurred"));
    }

    [Fact]
    public async Task J17_the_settings_window_checks_the_password_stores_valid_settings_and_rejects_invalid_ones()
    {
        await using var host = await PlayerHost.StartAsync();
        host.Registry.For<SettingsCollection>()[nameof(SettingsCollection.LockSettings)] = true;
        host.Registry.For<SettingsCollection>()[nameof(SettingsCollection.LockPassword)] = "4321";
        host.Cms.Respond("PUT", "v2/settings", 200, "true");
        var idleTimes = new List<int>();
        host.Get<IPlaybackService>().IdleTimeChanged += (_, idleTime) => idleTimes.Add(idleTime);

        // The lock is on, so the password is checked, and only the stored "4321" passes.
        Assert.True(await host.Mediator.Send(new GetLockSettingsQuery()));
        Assert.False(await host.Mediator.Send(new ValidatePasswordCommand("1234")));
        Assert.True(await host.Mediator.Send(new ValidatePasswordCommand("4321")));

        // Built from the settings as shown, with the storage location set to the host folder.
        var request = SettingsRequest(await host.Mediator.Send(new GetSettingsQuery()), host.Folder);
        request.DeviceName = "lobby";
        request.BeatTime = 45;
        request.IdleTime = 30;
        // A valid update must store the values, set a 45 s beat interval, raise IdleTimeChanged
        // once with 30 and upload the signed settings.
        await host.Mediator.Send(new UpdateSettingsCommand(request));

        var stored = host.Get<ISettingsRepository>().Load();
        Assert.Equal(("lobby", 45, 30), (stored.DeviceName, stored.BeatTime, stored.IdleTime));
        Assert.Equal("lobby", (await host.Mediator.Send(new GetSettingsQuery())).DeviceName);
        Assert.Equal(TimeSpan.FromSeconds(45), host.Double<IBeatTimerTask>().CallsTo("set_Interval").Single()[0]);
        Assert.Equal([30], idleTimes);
        var upload = host.Cms.RequestsTo("PUT", "v2/settings").Single();
        Assert.StartsWith(Signed, upload.Authorization);
        Assert.Equal("lobby", (string?)JObject.Parse(upload.Body)["Name"]);

        // An empty name or a beat of 10 makes validation throw, and the stored "lobby" and 45
        // stay.
        request.DeviceName = "";
        request.BeatTime = 10;
        await Assert.ThrowsAsync<ValidationException>(() => host.Mediator.Send(new UpdateSettingsCommand(request)).AsTask());
        var kept = host.Get<ISettingsRepository>().Load();
        Assert.Equal(("lobby", 45), (kept.DeviceName, kept.BeatTime));
    }

    [Fact]
    public async Task J18_the_about_window_shows_version_device_and_licence_data()
    {
        await using var host = await PlayerHost.StartAsync();
        host.Registry.For<SettingsCollection>()[nameof(SettingsCollection.DeviceName)] = "lobby";
        host.Registry.For<SettingsCollection>()[nameof(SettingsCollection.BaseDomain)] = "signage.example";
        var system = host.Double<ISystemService>();
        // Answers are keyed by member name; these three feed the version and resolution lines.
        system.Answers["Version"] = _ => "4.2.1";
        system.Answers["DisplayWidth"] = _ => 1920;
        system.Answers["DisplayHeight"] = _ => 1080;
        var licenses = host.Get<ILicenseRepository>();
        var license = licenses.Load();
        license.SetLicenseType("pro");
        // Local kind, because the date is expected as rendered in the current culture.
        var expiration = new DateTime(2031, 6, 30, 0, 0, 0, DateTimeKind.Local);
        license.SetExpirationDate(expiration);
        licenses.Update(license);

        var about = await host.Mediator.Send(new GetAboutInformationQuery());

        Assert.Equal("4.2.1", about.AppVersion);
        // Width and height are joined as "1920 x 1080".
        Assert.Equal("1920 x 1080", about.Resolution);
        Assert.Equal("lobby", about.DeviceName);
        // Scheme, host and port of the web server settings.
        Assert.Equal($"http://{host.Cms.Host}:{host.Cms.Port}", about.ApiUrl);
        Assert.Equal("signage.example", about.BaseDomain);
        Assert.Equal("pro", about.LicenseType);
        Assert.Equal(expiration.ToString(System.Globalization.CultureInfo.CurrentCulture), about.LicenseExpirationDate);
    }

    /// <summary>
    /// Saving publishes the status aggregate's domain events. That is how a version change drives
    /// the sync handlers without a beat.
    /// </summary>
    private static async Task ChangeStatusAsync(PlayerHost host, Action<StatusAggregate> change)
    {
        var statusRepository = host.Get<IStatusRepository>();
        var status = statusRepository.Load();
        change(status);
        statusRepository.Update(status);
        await statusRepository.SaveChangesAsync();
    }

    /// <summary>
    /// The single PUT to the path must be signed; its TaskState is returned.
    /// </summary>
    private static int ReportedState(PlayerHost host, string path)
    {
        var report = host.Cms.RequestsTo("PUT", path).Single();
        Assert.StartsWith(Signed, report.Authorization);
        return (int)JObject.Parse(report.Body)["TaskState"]!;
    }

    /// <summary>What the player control does with a message the web page posts.</summary>
    private static async Task SendWebMessageAsync(PlayerHost host, string json)
    {
        var message = json.DeserializeJson<WebMessage>()!;
        // Any other message type is ignored.
        switch (message.Type)
        {
            case "InteractionExecuted":
                await host.Mediator.Send(new ExecuteInteractionCommand(message.Message));
                break;
            case "GeneralInteractionExecuted":
                await host.Mediator.Send(new ProcessGeneralInteractionCommand());
                break;
        }
    }

    private static async Task WaitUntilAsync(Func<bool> condition)
    {
        // Polls every 50 ms up to 200 times (about 10 s). The final assert makes a timeout fail.
        for (var tries = 0; !condition() && tries < 200; tries++) await Task.Delay(50);
        Assert.True(condition());
    }

    /// <summary>The request the settings window builds from the settings it was shown.</summary>
    private static UpdateSettingsRequest SettingsRequest(Settings settings, string folder) => new()
    {
        AutoLaunch = settings.AutoLaunch, AutoRestart = settings.AutoRestart, AutoRestartTime = settings.AutoRestartTime,
        AutoUpdate = settings.AutoUpdate, BeatTime = settings.BeatTime, DeviceName = settings.DeviceName,
        Height = settings.Height, Width = settings.Width, IdleTime = settings.IdleTime, LockSettings = settings.LockSettings,
        LockPassword = settings.LockPassword, PivotX = settings.PivotX, PivotY = settings.PivotY, StorageLocation = folder,
        WebHost = settings.WebHost, WebPort = settings.WebPort, WebScheme = settings.WebScheme, ShowContextMenu = settings.ShowContextMenu,
        ShowInTaskBar = settings.ShowInTaskBar, TopMost = settings.TopMost, ContentEventsLogging = settings.ContentEventsLogging,
        UserEventsLogging = settings.UserEventsLogging, ControlServicePort = settings.ControlServicePort,
        AudienceControllerHost = settings.AudienceControllerHost, AudienceInstallationId = settings.AudienceInstallationId
    };
}
