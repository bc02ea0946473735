using System.Collections.Concurrent;
using System.Globalization;
using System.IO.Compression;
using System.Security.Cryptography;
using CmsServer;
using Daldavex.Player.Application.Commands.Player;
using Daldavex.Player.Application.Commands.Pns;
using Daldavex.Player.Application.DTOs.Api.AudioPlaylist;
using Daldavex.Player.Application.DTOs.Api.Playlists;
using Daldavex.Player.Application.DTOs.Api.Templates.Controls;
using Daldavex.Player.Application.DTOs.Pns;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Presentation;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.AudioPlaylists;
using Daldavex.Player.Domain.AggregateModels.Media;
using Daldavex.Player.Domain.AggregateModels.Playlists;
using Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists;
using Daldavex.Player.Domain.AggregateModels.Status;
using Daldavex.Player.Domain.AggregateModels.WebApps;
using Daldavex.Player.Helpers;
using Daldavex.Player.Tests.Support;
using Daldavex.Player.ViewModel;
using Newtonsoft.Json;
using Quartz;
using Quartz.Impl.Matchers;
using WebAppControl = Daldavex.Player.Application.DTOs.Api.Templates.Controls.WebApp;
using PlaylistDto = Daldavex.Player.Application.DTOs.Playlists.Playlist;
using AudioPlaylistDto = Daldavex.Player.Application.DTOs.AudioPlaylists.AudioPlaylist;

namespace Daldavex.Player.Tests.Jobs;

/// <summary>
/// Each test starts a fresh PlayerHost and drives it through mediator commands; the host's Cms
/// records every request and answers with the responses set up here, so assertions can check both
/// what was sent and what the player stored and played.
/// </summary>
public class ContentJobTests
{
    [Fact]
    public async Task J4_active_content_is_stored_its_media_downloaded_against_md5_and_played()
    {
        await using var host = await StartAsync();
        var played = Record(host);
        // Both arrays get their MD5 here; outro reversed is 9,8,7,6, the same 4 bytes long but
        // with a different hash, so only the hash check can reject it.
        byte[] intro = [1, 2, 3, 4, 5], outro = [6, 7, 8, 9];
        var good = Media(intro);
        var corrupt = Media(outro);
        // Item ids 1 and 2 also serve as the items' play order.
        ServePlaylist(host.Cms, "v2/content/", "p1", "7.1", (1, good), (2, corrupt));
        // The second file arrives with bytes of the right length but not those its Md5 describes.
        ServeDownloads(host.Cms, (good, intro), (corrupt, outro.Reverse().ToArray()));

        // The content update stores the playlist and announces it before any media is on disk.
        await host.Mediator.Send(new UpdateContentCommand("7.1"));

        Assert.StartsWith("PRINOVIO-HMAC-SHA256 ", host.Cms.RequestsTo("GET", "v2/content/").Single().Authorization);
        var stored = host.Get<IPlaylistsRepository>().GetSingleById("p1");
        Assert.True(stored.Default);
        Assert.Equal(2, stored.Items.Count);
        // The first PlaylistChanged carries no items: an item whose media is not downloaded is not
        // played.
        Assert.Empty(played.Single().Items!);

        // Completion is reported through fire-and-forget commands, so the second PlaylistChanged
        // has to be polled for.
        await host.Get<IDownloadsWorkerService>().CheckDownloadQueueAsync();
        await Until(() => played.Count == 2);

        var media = host.Get<IMultimediaRepository>();
        // A good download and a rejected one are told apart by state, not by whether a request was
        // made.
        Assert.Equal(DownloadStates.Downloaded, media.GetSingleById(good.MultimediaId).DownloadState);
        Assert.Equal(DownloadStates.Failed, media.GetSingleById(corrupt.MultimediaId).DownloadState);
        var file = MediaFile(host, good);
        Assert.Equal(intro, File.ReadAllBytes(file));
        var item = Assert.Single(played.Last().Items!);
        // The control plays the local file path, not the download URL.
        Assert.Equal(file, item.Controls.Videos.Single().MediaUrl);

        // A later content version checks the files on disk again: the rejected one stays out.
        await host.Mediator.Send(new UpdateContentCommand("7.2"));
        // The replay after 7.2 still has one item, so the failed file was not retried into the
        // playlist.
        Assert.Equal(file, Assert.Single(played.Last().Items!).Controls.Videos.Single().MediaUrl);
    }

    [Fact]
    public async Task J5_a_schedule_for_now_starts_its_playlist_and_its_end_restores_the_default()
    {
        await using var host = await StartAsync();
        var played = Record(host);
        ServePlaylist(host.Cms, "v2/content/", "default", "1.1");
        await host.Mediator.Send(new UpdateContentCommand("1.1"));
        ServePlaylist(host.Cms, "v2/playlists/now", "now", "2.1");
        ServePlaylist(host.Cms, "v2/playlists/later", "later", "3.1");
        ServePlaylist(host.Cms, "v2/playlists/past", "past", "4.1");
        // All schedule times are offsets from one reading of the clock, so "now" has started and
        // ends five seconds after it was served.
        var now = DateTime.UtcNow;
        host.Cms.Respond("GET", "v2/content/dailySchedules", 200, Json(new DailyScheduleResponse
        {
            ScheduledContentVersion = "s1",
            ScheduledPlaylists =
            [
                new ScheduledPlaylistResponse { PlaylistId = "now", StartDate = now.AddMinutes(-1), EndDate = now.AddSeconds(5), Version = "2.1" },
                new ScheduledPlaylistResponse { PlaylistId = "later", StartDate = now.AddHours(1), EndDate = now.AddHours(2), Version = "3.1" },
                // Already over: stored, but given no Quartz job.
                new ScheduledPlaylistResponse { PlaylistId = "past", StartDate = now.AddHours(-2), EndDate = now.AddHours(-1), Version = "4.1" },
            ]
        }));

        // On a device set to Thai, whose calendar counts other years, the server still gets Gregorian dates.
        var culture = CultureInfo.CurrentCulture;
        // The th-TH culture uses the Thai Buddhist calendar by default, whose years run 543 ahead
        // of Gregorian ones; formatting the query with the current culture would change the year.
        CultureInfo.CurrentCulture = new CultureInfo("th-TH");
        // The culture is restored in finally so a failed send cannot leave other tests on the Thai
        // calendar.
        try { await host.Mediator.Send(new UpdateScheduledContentCommand("s1")); }
        finally { CultureInfo.CurrentCulture = culture; }

        // The year must equal the Gregorian year of now, not that year plus 543.
        Assert.StartsWith($"?startDate={now.Year}-", host.Cms.RequestsTo("GET", "v2/content/dailySchedules").Single().Query);
        // All three schedules are stored, the past one included.
        Assert.Equal(3, host.Get<IScheduledPlaylistsRepository>().Count());
        Assert.NotNull(host.Get<IPlaylistsRepository>().GetSingleById("later"));
        var scheduler = await host.Get<ISchedulerFactory>().GetScheduler();
        var jobs = await scheduler.GetJobKeys(GroupMatcher<JobKey>.GroupEquals("PlaylistScheduleGroup"));
        // Four jobs: a start and an end for "now" and for "later", none for "past".
        Assert.Equal(4, jobs.Count);
        // Quartz fires the start of "now" at once and its end five seconds after it was served.
        await Until(() => played.Select(playlist => playlist.PlaylistId).SkipWhile(id => id != "now").Contains("default"));
        // Exactly three changes: the content update, the start of "now", and its end.
        Assert.Equal(["default", "now", "default"], played.Select(playlist => playlist.PlaylistId));
    }

    [Fact]
    public async Task J6_active_and_scheduled_audio_reach_audio_playback_with_their_media_files()
    {
        await using var host = await StartAsync();
        // The queue is concurrent because playback events can be raised from the download worker's
        // threads.
        var played = new ConcurrentQueue<AudioPlaylistDto>();
        host.Get<IAudioPlaybackService>().AudioPlaylistChanged += (_, playlist) => played.Enqueue(playlist);
        // Four distinct byte arrays give four distinct MD5s and files.
        byte[] first = [1, 1, 2], second = [3, 5, 8, 13], third = [21, 34], fourth = [55];
        var song1 = Media(first, ".mp3", "audio/mpeg");
        var song2 = Media(second, ".mp3", "audio/mpeg");
        var song3 = Media(third, ".mp3", "audio/mpeg");
        var song4 = Media(fourth, ".mp3", "audio/mpeg");
        ServeAudio(host.Cms, "v2/audioContent/", 11, (song1, 1), (song2, 2));
        ServeAudio(host.Cms, "v2/audioPlaylists/12", 12, (song3, 3), (song4, 4));
        ServeDownloads(host.Cms, (song1, first), (song2, second), (song3, third), (song4, fourth));
        // The fourth song is signed but missing from the CDN: its download fails and its item is left out.
        host.Cms.Respond("GET", $"/cdn/{song4.MultimediaId}.mp3", 404);
        host.Cms.Respond("GET", "v2/audioContent/dailySchedules", 200, Json(new DailyScheduleAudioResponse
        {
            ScheduledAudioVersion = "sa1",
            ScheduledPlaylists = [new ScheduledAudioPlaylistResponse { PlaylistId = 12, StartDate = DateTime.UtcNow.AddHours(1), EndDate = DateTime.UtcNow.AddHours(2), Version = "12.1" }]
        }));

        var statusRepository = host.Get<IStatusRepository>();
        var status = statusRepository.Load();
        // Version "11.1" is the one ServeAudio gives playlist 11; the assertions on playlist 11
        // below rely on it being stored first.
        status.SetActiveAudioVersion("11.1");
        statusRepository.Update(status);
        await statusRepository.SaveChangesAsync();
        await host.Mediator.Send(new UpdateScheduledAudioCommand("sa1"));
        await host.Get<IDownloadsWorkerService>().CheckDownloadQueueAsync();
        // Wait for the announcement with both songs, which comes only after both downloads finish.
        await Until(() => played.Any(playlist => playlist.PlaylistId == 11 && playlist.Items.Count == 2));

        var active = played.Last(playlist => playlist.PlaylistId == 11);
        // Items are sorted by Order because the order they are announced in is not what is being
        // checked.
        Assert.Equal([MediaFile(host, song1), MediaFile(host, song2)], active.Items.OrderBy(item => item.Order).Select(item => item.MediaUrl));
        Assert.True(host.Get<IAudioPlaylistsRepository>().GetSingleById(11).Default);
        Assert.Equal(DownloadStates.Failed, host.Get<IMultimediaRepository>().GetSingleById(song4.MultimediaId).DownloadState);
        var scheduler = await host.Get<ISchedulerFactory>().GetScheduler();
        var jobs = await scheduler.GetJobKeys(GroupMatcher<JobKey>.GroupEquals("AudioPlaylistScheduleGroup"));
        // Two jobs: the start and the end of scheduled playlist 12.
        Assert.Equal(2, jobs.Count);

        // Its start is due in an hour; Quartz runs now what its trigger would run then: the scheduled
        // playlist plays, without the song that could not be had.
        await scheduler.TriggerJob(jobs.Single(job => job.Name.StartsWith("AudioPlaylistStart:")));
        await Until(() => played.Last().PlaylistId == 12);
        var scheduled = played.Last();
        Assert.Equal(MediaFile(host, song3), Assert.Single(scheduled.Items).MediaUrl);

        // The audio player of a fresh view starts the playlist at its first item.
        var audioPlayback = host.Get<IAudioPlaybackService>();
        // The view model subscribes to AudioPlaylistChanged when it is built; the instance is
        // discarded, and the doubled timer keeps a real timer from running.
        _ = new AudioPlayerControlViewModel(audioPlayback, host.Get<IMediaPlayerService>(), Recorder<IDispatcherTimer>.Create().Double);
        audioPlayback.RaiseAudioPlaylistChangedEvent(this, host.Get<IAudioPlaylistsRepository>().GetSingleById(11));
        // Play is called exactly once, with the first item's file as a Uri.
        Assert.Equal(new Uri(played.Last().Items[0].MediaUrl), host.Double<IMediaPlayerService>().CallsTo(nameof(IMediaPlayerService.Play)).Single()[0]);
    }

    [Fact]
    public async Task J10_an_update_content_push_asks_the_server_for_the_content_and_retries_after_a_server_error()
    {
        await using var host = await StartAsync();
        // Params is a JSON string inside the notification, not a nested object.
        var push = new Notification { Action = "Notification", Data = new Notification.NotificationData { Action = "UpdateContent", Params = "{\"ContentVersion\":\"8.2\"}" } };
        // The first push meets a 503 from the content endpoint.
        host.Cms.Respond("GET", "v2/content/", 503);

        await host.Mediator.Send(new ProcessNotificationCommand(push));

        // The failed push makes a single request and stores nothing.
        Assert.Single(host.Cms.RequestsTo("GET", "v2/content/"));
        // The active version stays empty, so the same version 8.2 is not skipped when pushed
        // again.
        Assert.Equal("", host.Get<IStatusRepository>().Load().ActiveContentVersion);
        Assert.Equal(0, host.Get<IPlaylistsRepository>().Count());

        ServePlaylist(host.Cms, "v2/content/", "p8", "8.2", (1, Media([4, 2])));
        await host.Mediator.Send(new ProcessNotificationCommand(push));

        // The second request is the retry from the repeated push, signed like the first.
        Assert.StartsWith("PRINOVIO-HMAC-SHA256 ", host.Cms.RequestsTo("GET", "v2/content/")[1].Authorization);
        Assert.True(host.Get<IPlaylistsRepository>().GetSingleById("p8").Default);
        Assert.Equal("8.2", host.Get<IStatusRepository>().Load().ActiveContentVersion);
    }

    [Fact]
    public async Task J15_web_apps_of_the_content_are_downloaded_checked_extracted_and_their_entry_point_played()
    {
        await using var host = await StartAsync();
        var played = Record(host);
        Guid clock = Guid.NewGuid(), menu = Guid.NewGuid();
        // The clock's entry point sits in an "app" subfolder, so it has to be found below the
        // archive's root.
        var clockZip = Zip(("app/index.html", "<html>clock</html>"), ("app/clock.js", "tick()"));
        var menuZip = Zip(("index.html", "<html>menu</html>"));
        // Web-app items carry no multimedia; their packages come from v2/webapps/.
        ServeItems(host.Cms, "v2/content/", "w1", "9.1", WebAppItem(1, "w1", clock, clockZip), WebAppItem(2, "w1", menu, menuZip));
        // The menu's package does not match the hash the server signed for it.
        ServeWebApps(host.Cms, (clock, clockZip, Sha256(clockZip)), (menu, menuZip, Sha256(clockZip)));

        await host.Mediator.Send(new UpdateContentCommand("9.1"));
        await host.Get<IDownloadsWorkerService>().CheckDownloadQueueAsync();
        await Until(() => played.Count == 2);

        var signed = host.Cms.RequestsTo("POST", "v2/webapps/").Single();
        Assert.StartsWith("PRINOVIO-HMAC-SHA256 ", signed.Authorization);
        // Both ids are requested in one POST; they are sorted because their order in the body is
        // not fixed.
        Assert.Equal(new[] { clock, menu }.Order(), JsonConvert.DeserializeObject<List<Guid>>(signed.Body)!.Order());
        var webApps = host.Get<IWebAppsRepository>();
        var entryPoint = webApps.GetSingleById(clock).EntryPointPath;
        Assert.Equal("<html>clock</html>", File.ReadAllText(entryPoint));
        Assert.Equal(DownloadStates.Failed, webApps.GetSingleById(menu).DownloadState);
        var item = Assert.Single(played.Last().Items!);
        // A web-app control plays the file URI of the extracted entry point.
        Assert.Equal(new Uri(entryPoint).AbsoluteUri, item.Controls.WebApps.Single().Url);
    }

    private static async Task<PlayerHost> StartAsync()
    {
        var host = await PlayerHost.StartAsync();
        // The media and web-app folders must exist before any content update writes to them.
        host.Get<IFileStorageService>().CreateFolderStructure();
        return host;
    }

    private static ConcurrentQueue<PlaylistDto> Record(PlayerHost host)
    {
        var played = new ConcurrentQueue<PlaylistDto>();
        host.Get<IPlaybackService>().PlaylistChanged += (_, playlist) => played.Enqueue(playlist);
        return played;
    }

    /// <summary>The download worker reports through fire-and-forget commands: poll up to 10 s.</summary>
    private static async Task Until(Func<bool> condition)
    {
        var until = DateTime.UtcNow.AddSeconds(10);
        while (!condition() && DateTime.UtcNow < until)
        {
            await Task.Delay(50);
        }
        // The condition is checked once more after the deadline, so one met at the last poll still
        // passes.
        Assert.True(condition());
    }

    private static string Json(object value) => JsonConvert.SerializeObject(value);

    /// <summary>
    /// Lowercase hex, the form the hashes are compared in.
    /// </summary>
    private static string Sha256(byte[] bytes) => Convert.ToHexStringLower(SHA256.HashData(bytes));

    private static MediaResourceResponse Media(byte[] bytes, string extension = ".mp4", string type = "video/mp4")
    {
        var id = Guid.NewGuid();
        // The MD5 and length come from the bytes passed in; ServeDownloads may serve other bytes
        // under them.
        return new MediaResourceResponse(id, extension, bytes.Length, type, $"media {id:N}", "", Convert.ToHexStringLower(MD5.HashData(bytes)),
            1920, 1080, false, 1, null);
    }

    private static string MediaFile(PlayerHost host, MediaResourceResponse media) =>
        Path.Combine(host.Get<IFileStorageService>().GetMediaDirectory(), $"{media.MultimediaId}{media.Extension}");

    private static void ServePlaylist(CmsStandIn cms, string path, string id, string version, params (int ItemId, MediaResourceResponse Media)[] videos) =>
        ServeItems(cms, path, id, version, videos.Select(video => (new ItemResponse
        {
            ItemId = video.ItemId, PlaylistId = id, Duration = 10, Order = video.ItemId, Play = true,
            Controls = new TemplateRoot { Videos = [new Video { Id = $"video{video.ItemId}", MediaId = video.Media.MultimediaId.ToString() }] }
        }, (MediaResourceResponse?)video.Media)).ToArray());

    private static void ServeItems(CmsStandIn cms, string path, string id, string version, params (ItemResponse Item, MediaResourceResponse? Media)[] items)
    {
        // The playlist is served at the given path, but its items always at
        // v2/playlists/{id}/items.
        cms.Respond("GET", path, 200, Json(new PlaylistResponse { PlaylistId = id, Version = version, Name = $"Playlist {id}", PublicId = 100 }));
        cms.Respond("GET", $"v2/playlists/{id}/items", 200, Json(new ItemsResponse
        {
            Items = items.Select(item => item.Item).ToList(),
            Multimedia = items.Where(item => item.Media != null).Select(item => item.Media!).ToList()
        }));
    }

    private static void ServeAudio(CmsStandIn cms, string path, int id, params (MediaResourceResponse Media, int Order)[] songs)
    {
        // The version is always "{id}.1": playlist 11 gives "11.1" and playlist 12 gives "12.1",
        // matching the versions the tests store or schedule.
        cms.Respond("GET", path, 200, Json(new AudioPlaylistResponse { PlaylistId = id, Version = $"{id}.1", Name = $"Audio {id}", PublicId = id, Volume = 80 }));
        cms.Respond("GET", $"v2/audioPlaylists/{id}/items", 200, Json(new AudioItemsResponse
        {
            Items = songs.Select(song => new AudioItemResponse { AudioId = song.Media.MultimediaId, AudioItemId = song.Order, Order = song.Order, Duration = 30, Description = "song" }),
            Multimedia = songs.Select(song => song.Media)
        }));
    }

    private static (ItemResponse, MediaResourceResponse?) WebAppItem(int itemId, string playlistId, Guid webAppId, byte[] zip) => (new ItemResponse
    {
        ItemId = itemId, PlaylistId = playlistId, Duration = 10, Order = itemId, Play = true,
        Controls = new TemplateRoot { WebApps = [new WebAppControl { Id = $"app{itemId}", WebAppId = webAppId.ToString(), VersionId = "1", Hash = Sha256(zip), Length = zip.Length }] }
    }, null);

    private static byte[] Zip(params (string Name, string Text)[] entries)
    {
        using var buffer = new MemoryStream();
        // The archive is disposed before ToArray, because ZipArchive writes its central directory
        // only on dispose.
        using (var zip = new ZipArchive(buffer, ZipArchiveMode.Create))
        {
            foreach (var (name, text) in entries)
            {
                // Each entry stream is closed before the next entry is created, as Create mode
                // allows only one open entry at a time.
                using var writer = new StreamWriter(zip.CreateEntry(name).Open());
                writer.Write(text);
            }
        }
        return buffer.ToArray();
    }

    /// <summary>Web-app packages served for download, and the signed list POST v2/webapps/ answers with.</summary>
    private static void ServeWebApps(CmsStandIn cms, params (Guid Id, byte[] Zip, string Hash)[] packages)
    {
        foreach (var package in packages)
        {
            cms.AddFile($"/cdn/{package.Id}.zip", package.Zip);
        }
        // The Hash field is the given hash, not one recomputed from the zip.
        cms.Respond("POST", "v2/webapps/", 200, Json(packages.Select(package => new
        {
            package.Id, Version = "1", package.Hash, package.Zip.Length, Url = $"{cms.BaseUrl}/cdn/{package.Id}.zip"
        })));
    }

    /// <summary>The CDN: each file served for download, and the signed list POST v2/multimedia/ answers with.</summary>
    private static void ServeDownloads(CmsStandIn cms, params (MediaResourceResponse Media, byte[] Bytes)[] files)
    {
        foreach (var file in files)
        {
            cms.AddFile($"/cdn/{file.Media.MultimediaId}{file.Media.Extension}", file.Bytes);
        }
        // The anonymous property names become the JSON field names the player reads.
        cms.Respond("POST", "v2/multimedia/", 200, Json(files.Select(file => new
        {
            file.Media.MultimediaId, Url = $"{cms.BaseUrl}/cdn/{file.Media.MultimediaId}{file.Media.Extension}", file.Media.Name,
            file.Media.Extension, file.Media.Md5, file.Media.Length, file.Media.MediaType
        })));
    }
}
