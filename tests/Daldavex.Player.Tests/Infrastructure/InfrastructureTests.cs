using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using Daldavex.Player.Application.DTOs.Content;
using Daldavex.Player.Application.Mapping;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Common.Constants;
using Daldavex.Player.Domain.AggregateModels.Playlists;
using Daldavex.Player.Domain.AggregateModels.ProofOfPlayStats;
using Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists;
using Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists.Events;
using Daldavex.Player.Domain.SeedWork;
using Daldavex.Player.Infrastructure.Extensions;
using Daldavex.Player.Tests.Support;
using Mediator;
using Microsoft.Extensions.DependencyInjection;

namespace Daldavex.Player.Tests.Infrastructure;

public class InfrastructureTests
{
    [Fact]
    public async Task The_container_resolves_every_request_and_notification_handler()
    {
        // The configure callback hands over the host's service collection, so the test can list
        // what was registered.
        IServiceCollection services = null!;
        await using var host = await PlayerHost.StartAsync(configure: collection => services = collection);
        // Only closed generic Mediator handler interfaces such as IRequestHandler`2 are kept. Open
        // definitions cannot be resolved directly.
        var handlerTypes = services.Select(descriptor => descriptor.ServiceType)
            .Where(type => type is { IsGenericType: true, IsGenericTypeDefinition: false } && type.Namespace == "Mediator"
                           && type.Name.StartsWith('I') && type.Name.Contains("Handler`"))
            .Distinct().ToList();

        var unresolved = new List<string>();
        foreach (var type in handlerTypes)
        {
            // ToList forces every implementation to be built. Failures are collected so that all
            // of them show in one run.
            try { host.Services.GetServices(type).ToList(); }
            catch (Exception exception) { unresolved.Add($"{type}: {exception.GetBaseException().Message}"); }
        }

        // These two checks keep an empty filter result from passing the test unnoticed.
        Assert.Contains(handlerTypes, type => type.GetGenericTypeDefinition() == typeof(INotificationHandler<>));
        Assert.Contains(handlerTypes, type => type.GetGenericTypeDefinition() == typeof(IRequestHandler<,>));
        Assert.Empty(unresolved);
    }

    [Fact]
    public void A_registry_dictionary_of_objects_takes_strings_ints_and_bools()
    {
        var values = new Dictionary<string, object> { ["name"] = "lobby", ["port"] = 8080, ["enabled"] = true };

        // A dictionary that is already valid comes back as the same instance. A double value is
        // rejected.
        Assert.Same(values, values.ToWindowsRegistryCompatibleDictionary());
        Assert.Throws<InvalidOperationException>(() => new Dictionary<string, object> { ["at"] = 1.5 }.ToWindowsRegistryCompatibleDictionary());
    }

    [Fact]
    public async Task A_repository_applies_the_specifications_filter_order_and_pages()
    {
        await using var host = await PlayerHost.StartAsync();
        var repository = host.Get<IProofOfPlayStatsRepository>();
        // Playlist A ordered by Duration descending, then ItemId, gives 2(30), 3(30), 4(20),
        // 1(10), 5(5). Page 2 of size 2 is [4, 1]; B's row is filtered out.
        foreach (var (playlist, item, duration) in new[] { ("A", 1, 10), ("A", 2, 30), ("B", 3, 99), ("A", 3, 30), ("A", 4, 20), ("A", 5, 5) })
            repository.Create(new ProofOfPlayStat(playlist, item, duration, null));

        var specification = new SimpleSpecification<ProofOfPlayStat>(stat => stat.PlaylistId == "A") { PageNumber = 2, PageSize = 2 };
        specification.Orders.Add(new OrderBy { SortField = nameof(ProofOfPlayStat.Duration), Type = OrderByType.Descending });
        specification.Orders.Add(new OrderBy { SortField = nameof(ProofOfPlayStat.ItemId), Type = OrderByType.Ascending });

        Assert.Equal([4, 1], repository.List(specification).Select(stat => stat.ItemId));
        // GetSingle and Count are expected to ignore paging: they give the first ordered row, 2,
        // and all 5 rows.
        Assert.Equal(2, repository.GetSingle(specification).ItemId);
        Assert.Equal(5, repository.Count(specification));
        specification.DisablePagination();
        Assert.Equal([2, 3, 4, 1, 5], repository.List(specification).Select(stat => stat.ItemId));
    }

    [Fact]
    public async Task A_network_stream_camera_gives_the_first_complete_frame_of_its_stream()
    {
        await using var host = await PlayerHost.StartAsync();
        // Both frames open with the JPEG start marker and close with the end marker. The first
        // holds FF bytes not followed by D9, so the reader must not stop at any FF.
        byte[] first = [0xFF, 0xD8, 0x01, 0xFF, 0x00, 0xFF, 0xD9], second = [0xFF, 0xD8, 0x02, 0xFF, 0xD9];
        // Each multipart part starts with the --frame boundary and a header block ended by a blank
        // line.
        var part = Encoding.ASCII.GetBytes("--frame\r\nContent-Type: image/jpeg\r\n\r\n");
        host.Cms.AddFile("/camera/stream", [.. part, .. first, .. part, .. second]);

        var frame = await host.Get<ICameraSnapshotClient>().ReadStreamFrameAsync(host.Cms.BaseUrl + "/camera/stream", 5);

        Assert.Equal(first, frame);
    }

    [Theory]
    [InlineData(FileHashAlgorithm.MD5, true)]
    [InlineData(FileHashAlgorithm.MD5, false)]
    [InlineData(FileHashAlgorithm.SHA256, true)]
    [InlineData(FileHashAlgorithm.SHA256, false)]
    public async Task A_download_completes_or_fails_by_its_hash(FileHashAlgorithm algorithm, bool matches)
    {
        await using var host = await PlayerHost.StartAsync();
        var served = Encoding.UTF8.GetBytes("media bytes");
        host.Cms.AddFile("/cdn/media.mp4", served);
        // A mismatch is produced by hashing other bytes. The Md5 field carries the hash for either
        // algorithm, in lowercase hex.
        var hashed = matches ? served : Encoding.UTF8.GetBytes("other bytes");
        var hash = Convert.ToHexStringLower(algorithm == FileHashAlgorithm.SHA256 ? SHA256.HashData(hashed) : MD5.HashData(hashed));
        var path = Path.Combine(host.Folder, "media.mp4");

        var result = await host.Get<IDownloadService>().DownloadAsync(new DownloadTask
        {
            Id = Guid.NewGuid(), Url = host.Cms.BaseUrl + "/cdn/media.mp4", Md5 = hash, HashAlgorithm = algorithm, DownloadPath = path,
        }, _ => { });

        Assert.Equal(matches, result.IsCompleted);
        Assert.Equal(!matches, result.IsFailed);
        // The served bytes are expected to stay on disk even when the hash check fails.
        Assert.Equal(served, File.ReadAllBytes(path));
    }

    [Fact]
    public async Task A_web_app_is_extracted_to_its_entry_point_and_a_broken_zip_gives_null()
    {
        await using var host = await PlayerHost.StartAsync();
        var storage = host.Get<IFileStorageService>();
        // The zip is written straight to the storage paths, so the folder structure is created
        // first.
        storage.CreateFolderStructure();
        var extraction = host.Get<IWebAppExtractionService>();
        var (good, broken) = (Guid.NewGuid(), Guid.NewGuid());
        using (var zip = ZipFile.Open(storage.GetWebAppZipPath(good), ZipArchiveMode.Create))
        {
            // Each entry holds its own name, so reading the entry point shows which file was
            // chosen. app/index.html wins over app/js/index.html, even though that one comes first
            // in the archive.
            foreach (var entry in new[] { "app/js/index.html", "app/index.html", "app/js/main.js" })
                using (var writer = new StreamWriter(zip.CreateEntry(entry).Open())) writer.Write(entry);
        }
        File.WriteAllText(storage.GetWebAppZipPath(broken), "not a zip");

        var entryPoint = await extraction.ExtractAsync(good);

        Assert.Equal(Path.Combine(storage.GetWebAppExtractedFolderPath(good), "app", "index.html"), entryPoint);
        Assert.Equal("app/index.html", File.ReadAllText(entryPoint));
        // An unreadable archive gives null instead of throwing.
        Assert.Null(await extraction.ExtractAsync(broken));
    }

    [Fact]
    public async Task A_server_playlist_reaches_the_playback_dto_with_its_items_templates_and_interactions()
    {
        await using var host = await PlayerHost.StartAsync();
        // The served X and Y are expected to reach the DTO as Left and Top. Interactions attach to
        // the control with the same Id.
        host.Cms.Respond("GET", "/v2/playlists/p1", 200, """
            { "PlaylistId": "p1", "Version": "v7", "PublicId": 42, "Name": "Lobby", "BackgroundColor": "#112233", "Height": 1080,
              "Width": 1920, "Interactive": true, "Stretch": "Fill", "Volume": 60,
              "MenuTemplate": { "TemplateId": 9, "Name": "Menu", "Height": 200, "Width": 1920, "Custom": true,
                "Controls": { "Buttons": [ { "Id": "b1", "X": 5, "Y": 6, "Width": 100, "Height": 50, "Url": "https://menu" } ] },
                "Interactions": [ { "Id": "b1", "Action": "GoToItem", "Param1": "2", "Param2": "" } ] } }
            """);
        host.Cms.Respond("GET", "/v2/playlists/p1/items", 200, """
            { "Items": [ { "ItemId": 1, "PlaylistId": "p1", "Description": "Welcome", "Duration": 15, "Order": 1, "Play": true, "Home": true,
                "BackgroundColor": "#000000", "Stretch": "Uniform", "Volume": 30, "CampaignId": 77, "Transition": "Fade", "Tags": [ "t1" ],
                "Controls": { "Labels": [ { "Id": "l1", "X": 10, "Y": 20, "Value": "Hello", "FontSize": 24.5 } ] },
                "Interactions": [ { "Id": "l1", "Action": "OpenUrl", "Param1": "https://a", "Param2": "x" } ] } ] }
            """);

        // Publishing the created event is expected to fetch the playlist and its items from the
        // served responses and store them under "p1".
        await host.Mediator.Publish(new ScheduledPlaylistCreatedEvent(new ScheduledPlaylist("p1", DateTime.UtcNow, DateTime.UtcNow.AddHours(1), "v7")));
        var playlist = host.Get<IPlaylistDtoMapper>().Map(host.Get<IPlaylistsRepository>().GetSingleById("p1"));

        Assert.Equal(("p1", "v7", 42, "Lobby", "#112233", "Fill", true, 60, 1080, 1920),
            (playlist.PlaylistId, playlist.Version, playlist.PublicId, playlist.Name, playlist.BackgroundColor, playlist.Stretch,
                playlist.Interactive, playlist.Volume, playlist.Height, playlist.Width));
        var item = Assert.Single(playlist.Items!);
        Assert.Equal((1, "Welcome", 15, "Uniform", 30, 77, "Fade", true, true), (item.ItemId, item.Description, item.Duration, item.Stretch,
            item.Volume, item.CampaignId, item.Transition, item.Play, item.Home));
        Assert.Equal(["t1"], item.Tags!);
        var label = Assert.Single(item.Controls.Labels);
        // FontSize keeps its fraction, 24.5.
        Assert.Equal(("l1", 10, 20, "Hello", 24.5), (label.Id, label.Left, label.Top, label.Value, label.FontSize));
        Assert.Equal(("l1", "OpenUrl", "https://a", "x"), (label.Interaction.Id, label.Interaction.Action, label.Interaction.Param1, label.Interaction.Param2));
        Assert.Equal((9, "Menu", 200, true), (playlist.MenuTemplate!.TemplateId, playlist.MenuTemplate.Name, playlist.MenuTemplate.Height, playlist.MenuTemplate.Custom));
        var button = Assert.Single(playlist.MenuTemplate.Controls!.Buttons);
        Assert.Equal(("b1", 5, 6, "https://menu", "GoToItem", "2"), (button.Id, button.Left, button.Top, button.Url, button.Interaction.Action, button.Interaction.Param1));
    }
}
