using Daldavex.Player.Application.Commands.Media;
using Daldavex.Player.Application.Commands.Notifications;
using Daldavex.Player.Application.Commands.ProofOfDisplay;
using Daldavex.Player.Application.Commands.Stats;
using Daldavex.Player.Application.DTOs.WebMessages;
using Daldavex.Player.Application.Extensions;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.Notifications;
using Daldavex.Player.Domain.AggregateModels.Playlists;
using Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls;
using Daldavex.Player.Domain.AggregateModels.ProofOfDisplayEvidences;
using Daldavex.Player.Domain.AggregateModels.ProofOfPlayStats;
using Daldavex.Player.Domain.AggregateModels.SessionStats;
using Daldavex.Player.Domain.AggregateModels.Settings;
using Daldavex.Player.Tests.Support;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using StatusAggregate = Daldavex.Player.Domain.AggregateModels.Status.Status;

namespace Daldavex.Player.Tests.Jobs;

public class ReportingJobTests
{
    /// <summary>
    /// The Authorization prefix every signed request must carry.
    /// </summary>
    private const string Signed = "PRINOVIO-HMAC-SHA256 ";
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

    // The web page's message as PlayerControl reads it.
    private static object Web(string type, string message) =>
        ((WebMessage)$$"""{"Type":"{{type}}","Message":{{message}}}""".DeserializeJson<WebMessage>()!).Message;

    /// <summary>
    /// Settings are set in the registry before the network state is switched to online.
    /// </summary>
    private static async Task<PlayerHost> OnlineAsync(Action<Dictionary<string, object?>>? settings = null)
    {
        var host = await PlayerHost.StartAsync();
        settings?.Invoke(host.Registry.For<SettingsCollection>());
        await host.Get<INetworkService>().UpdateConnectionStateAsync(true);
        return host;
    }

    [Fact]
    public async Task J11_played_items_and_finished_sessions_are_stored_then_posted_signed_to_the_stats_api_and_removed()
    {
        await using var host = await OnlineAsync();
        await host.Mediator.Send(new ProcessProofOfPlayStatCommand(Web("ItemPlayed", """{"PlaylistId":"pl-1","ItemId":11,"Duration":5000,"CampaignId":7}""")));
        await host.Mediator.Send(new ProcessProofOfPlayStatCommand(Web("ItemPlayed", """{"PlaylistId":"pl-1","ItemId":12,"Duration":8000}""")));
        await host.Mediator.Send(new ProcessProofOfPlayStatCommand(Web("ItemPlayed", """{"ItemId":13,"Duration":3000}"""))); // no playlist: dropped
        await host.Mediator.Send(new ProcessSessionStatCommand(Web("SessionFinished",
            """{"Date":"2025-01-01T10:00:00.0000+00:00","Duration":4200,"DaldavexInteractions":2,"Details":[{"Type":"click","Parameter":"b1","Date":"2025-01-01T10:00:01.0000+00:00"},{"Type":"click","Parameter":"b2","Date":"2025-01-01T10:00:02.0000+00:00"}]}""")));
        await host.Mediator.Send(new ProcessSessionStatCommand(Web("SessionFinished", """{"Duration":1000}"""))); // no date: dropped
        // Two of the three plays and one of the two sessions are kept.
        Assert.Equal(2, host.Get<IProofOfPlayStatsRepository>().Count());
        Assert.Equal(1, host.Get<ISessionStatsRepository>().Count());

        await host.Mediator.Send(new SyncProofOfPlayStatsCommand());
        await host.Mediator.Send(new SyncSessionStatsCommand());

        var plays = host.Cms.RequestsTo("POST", "v2/devices/stats/proofofplay").Single();
        var sessions = host.Cms.RequestsTo("POST", "devices/stats/sessions").Single();
        var details = host.Cms.RequestsTo("POST", "devices/stats/sessiondetails").Single();
        Assert.All([plays, sessions, details], request => Assert.StartsWith(Signed, request.Authorization));
        var played = JArray.Parse(plays.Body);
        Assert.Equal([11, 12], played.Select(stat => (int)stat["ItemId"]!));
        // Durations arrive in milliseconds and are posted in seconds: 5000 becomes 5 and 8000
        // becomes 8.
        Assert.Equal([5, 8], played.Select(stat => (int)stat["Duration"]!));
        Assert.Equal(7, (int?)played[0]["CampaignId"]);
        var session = JArray.Parse(sessions.Body).Single();
        // 4200 ms is posted as 4 s, so fractions are dropped.
        Assert.Equal(4, (int)session["Duration"]!);
        Assert.Equal(["b1", "b2"], JArray.Parse(details.Body).Select(detail => (string)detail["Parameter"]!));
        // Every detail carries the SessionId of the session it was sent with.
        Assert.All(JArray.Parse(details.Body), detail => Assert.Equal((string)session["SessionId"]!, (string)detail["SessionId"]!));
        // Stats are removed from storage once posted.
        Assert.Equal(0, host.Get<IProofOfPlayStatsRepository>().Count());
        Assert.Equal(0, host.Get<ISessionStatsRepository>().Count());
    }

    [Fact]
    public async Task J12_stored_evidences_are_synced_their_captures_uploaded_to_the_signed_urls_and_confirmed()
    {
        await using var host = await OnlineAsync();
        var first = Evidence(host, "pl-1", succeeded: [true, false]); // the second camera failed: reported, not uploaded
        var second = Evidence(host, "pl-2", succeeded: [true]);
        var repository = host.Get<IProofOfDisplayEvidencesRepository>();
        repository.Create(first);
        repository.Create(second);
        await repository.UnitOfWork.SaveEntitiesAsync();
        // One capture per evidence: one will upload, one will be refused.
        var (uploaded, broken) = (first.Captures[0], second.Captures[0]);
        // The sync answer gives upload URLs only for the successful captures.
        host.Cms.Respond("POST", "v2/proofOfDisplay/sync", 200, JsonConvert.SerializeObject(new
        {
            Evidences = new[] { (first.Id, uploaded.Id), (second.Id, broken.Id) }.Select(pair => new
            {
                EvidenceId = pair.Item1,
                Captures = new[] { new { CaptureId = pair.Item2, UploadUrl = $"{host.Cms.BaseUrl}/uploads/{pair.Item2}" } }
            })
        }));
        host.Cms.Respond("PUT", $"uploads/{broken.Id}", 500); // storage refuses this one: kept for a retry

        await host.Mediator.Send(new SyncProofOfDisplayEvidencesCommand());

        var sync = host.Cms.RequestsTo("POST", "v2/proofOfDisplay/sync").Single();
        Assert.StartsWith(Signed, sync.Authorization);
        // All three captures are reported to sync, the failed one with IsCaptureSuccessful false.
        Assert.Equal([false, true, true], JObject.Parse(sync.Body)["Evidences"]!.SelectMany(e => e["Captures"]!)
            .Select(c => (bool)c["IsCaptureSuccessful"]!).Order());
        Assert.Equal(System.Text.Encoding.UTF8.GetBytes($"capture {uploaded.Id}"), host.Cms.Uploaded($"uploads/{uploaded.Id}"));
        var status = host.Cms.RequestsTo("PUT", "v2/proofOfDisplay/captures/uploadStatus").Single();
        Assert.StartsWith(Signed, status.Authorization);
        var confirmed = JObject.Parse(status.Body)["Evidences"]!.SelectMany(e => e["Captures"]!)
            .ToDictionary(c => (Guid)c["CaptureId"]!, c => (bool)c["Succeeded"]!);
        Assert.Equal(new Dictionary<Guid, bool> { [uploaded.Id] = true, [broken.Id] = false }, confirmed);
        // The first evidence is deleted with its capture file once its upload succeeds.
        Assert.Null(repository.GetSingleById(first.Id));
        Assert.False(File.Exists(uploaded.FilePath));
        var kept = repository.GetSingleById(second.Id);
        // The refused capture keeps its file and counts one upload attempt.
        Assert.Equal(1, kept.Captures.Single().UploadAttempts);
        Assert.True(File.Exists(broken.FilePath));
    }

    private static ProofOfDisplayEvidence Evidence(PlayerHost host, string playlistId, bool[] succeeded)
    {
        // The expiry is 30 days ahead, so neither evidence is dropped as expired during the test.
        var evidence = new ProofOfDisplayEvidence(playlistId, "v1", DateTime.UtcNow.AddDays(30), ProofOfDisplayTriggerType.Interval);
        evidence.AddCaptures(succeeded.Select((ok, index) =>
        {
            var id = Guid.NewGuid();
            // Only successful captures get a file; the failed one's path points nowhere.
            var path = Path.Combine(host.Folder, $"{id}.jpg");
            if (ok) File.WriteAllBytes(path, System.Text.Encoding.UTF8.GetBytes($"capture {id}"));
            return new CameraCapture(id, evidence.Id, Guid.NewGuid(), $"camera {index}", 11, null, path, ok);
        }));
        return evidence;
    }

    [Fact]
    public async Task J13_started_items_are_reported_to_the_audience_controller()
    {
        await using var host = await OnlineAsync(settings =>
        {
            settings[nameof(SettingsCollection.EnableAudienceMeasurement)] = true;
            settings[nameof(SettingsCollection.AudienceInstallationId)] = "installation-1";
        });
        var playlist = new Playlist("pl-1", "Lobby", 1);
        var campaignItem = new Item(11, "pl-1", "Spring sale", 5000, 1,
            new TemplateRoot { Name = "Sale", Background = new Background { MediaId = "m1" }, Images = [new Image { MediaId = "m2" }] }, true, false, false);
        // This gives the first item campaign 7; the second has none.
        campaignItem.Update("#000", "fill", 0, 7, "none", false);
        playlist.SetItems([campaignItem, new Item(12, "pl-1", "Opening hours", 5000, 2, new TemplateRoot { Buttons = [new Button { MediaId = "m4", PressedMediaId = "m5" }], Videos = [new Video { MediaId = "m3" }] }, true, false, false)]);
        var playlists = host.Get<IPlaylistsRepository>();
        playlists.Create(playlist);
        await playlists.UnitOfWork.SaveEntitiesAsync();

        await host.Mediator.Send(new ProcessItemStartedCommand(Web("ItemStarted", """{"PlaylistId":"pl-1","ItemId":11,"CampaignId":7}""")));
        await host.Mediator.Send(new ProcessItemStartedCommand(Web("ItemStarted", """{"PlaylistId":"pl-1","ItemId":12}""")));
        // Items that are not in the stored playlist produce no report.
        await host.Mediator.Send(new ProcessItemStartedCommand(Web("ItemStarted", """{"PlaylistId":"pl-1","ItemId":99}"""))); // not in the playlist: no report

        // Reports are sent in the background, so the test waits for the first one.
        await host.Cms.WaitForAsync("POST", "/media", Timeout);
        var reports = host.Cms.RequestsTo("POST", "/media").Select(request => JObject.Parse(request.Body)).ToList();
        Assert.Equal(2, reports.Count);
        Assert.All(reports, report => Assert.Equal("installation-1", (string)report["installation_id"]!));
        // Without a campaign the item's own id is reported as campaign_id.
        Assert.Equal(["7", "12"], reports.Select(report => (string)report["campaign_id"]!));
        // Media ids are joined with commas: background before images, and button media and pressed
        // media before videos.
        Assert.Equal(["m1,m2", "m4,m5,m3"], reports.Select(report => (string)report["media_id"]!));
        // The template's Name is used when set; otherwise the item's description.
        Assert.Equal(["Sale", "Opening hours"], reports.Select(report => (string)report["media_name"]!));
        Assert.All(reports, report => Assert.Equal("Lobby", (string)report["playlist_name"]!));
    }

    [Fact]
    public async Task J14_events_while_offline_are_stored_and_sent_when_online()
    {
        await using var host = await PlayerHost.StartAsync();
        // The stored last activity must appear in the posted startup events.
        host.Registry.For<StatusAggregate>()[nameof(StatusAggregate.LastActivity)] = "2025-01-01T10:00:00.0000+00:00";
        var network = host.Get<INetworkService>();
        var notifications = host.Get<Daldavex.Player.Application.Services.INotificationsService>();

        await network.UpdateConnectionStateAsync(false);                      // internet down: stored
        await host.Mediator.Send(new ProcessStartupNotificationsCommand());   // app finished + app started: stored
        await notifications.NotifyDownloadStartedEventAsync(this);            // a download offline: not queued
        Assert.Empty(host.Cms.RequestsTo("POST", "v2/notifications"));
        // Stored: InternetDown, AppFinished and AppStarted.
        Assert.Equal(3, host.Get<INotificationsRepository>().Count());

        await network.UpdateConnectionStateAsync(true);                       // internet up: sent at once
        await host.Mediator.Send(new ProcessNotificationsCommand());          // the stored ones follow
        await host.Mediator.Send(new NotifyMediaDownloadCompletedCommand([]));

        await host.Cms.WaitForAsync("POST", "v2/notifications", Timeout);
        var posts = host.Cms.RequestsTo("POST", "v2/notifications");
        Assert.All(posts, post => Assert.StartsWith(Signed, post.Authorization));
        // Three posts in order: InternetUp at once, the three stored events together, then
        // DownloadCompleted.
        Assert.Equal(3, posts.Count);
        var sent = posts.Select(post => JArray.Parse(post.Body)).ToList();
        Assert.Equal(["InternetUp"], sent[0].Select(e => (string)e["EventId"]!));
        Assert.Equal(["AppFinished", "AppStarted", "InternetDown"], sent[1].Select(e => (string)e["EventId"]!).Order());
        Assert.Equal(["DownloadCompleted"], sent[2].Select(e => (string)e["EventId"]!));
        // The field name is camelCase in the posted JSON.
        Assert.Contains("\"lastActivity\":\"2025-01-01T", posts[1].Body);
        Assert.Equal(0, host.Get<INotificationsRepository>().Count());
    }
}
