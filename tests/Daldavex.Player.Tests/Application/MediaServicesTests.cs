using System.Linq.Expressions;
using Daldavex.Player.Application.DTOs.Api.Templates.Controls;
using Daldavex.Player.Application.DTOs.AudioPlaylists;
using Daldavex.Player.Application.DTOs.Playlists.Templates;
using Daldavex.Player.Application.Extensions;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.Media;
using Daldavex.Player.Domain.AggregateModels.Playlists;
using Daldavex.Player.Domain.AggregateModels.WebApps;
using Daldavex.Player.Domain.SeedWork;
using Microsoft.Extensions.DependencyInjection;
using AudioPlaylistDto = Daldavex.Player.Application.DTOs.AudioPlaylists.AudioPlaylist;
using AudioPlaylist = Daldavex.Player.Domain.AggregateModels.AudioPlaylists.AudioPlaylist;
using Image = Daldavex.Player.Application.DTOs.Api.Templates.Controls.Image;
using ItemDto = Daldavex.Player.Application.DTOs.Playlists.Item;
using PlaylistDto = Daldavex.Player.Application.DTOs.Playlists.Playlist;
using WebApp = Daldavex.Player.Domain.AggregateModels.WebApps.WebApp;
using WebAppControl = Daldavex.Player.Application.DTOs.Api.Templates.Controls.WebApp;

namespace Daldavex.Player.Tests.Application;

public sealed class MediaServicesTests : IDisposable
{
    /// <summary>
    /// Each test gets its own temporary media directory, which Dispose deletes together with its
    /// contents.
    /// </summary>
    private readonly string _mediaDirectory = Directory.CreateTempSubdirectory().FullName;
    private readonly List<Multimedia> _stored = [];
    private readonly List<WebApp> _webApps = [];

    public void Dispose() => Directory.Delete(_mediaDirectory, true);

    /// <summary>
    /// Each call builds a fresh container of the real application services over fakes. The fakes
    /// read _stored and _webApps at call time, so rows added later still count.
    /// </summary>
    private T Resolve<T>() where T : notnull => new ServiceCollection().AddApplicationServices()
        .AddSingleton(Fake<IFileStorageService>.Of((method, args) => method.Name switch
        {
            "GetMediaDirectory" => _mediaDirectory,
            "GetFileLength" => File.Exists((string)args[0]!) ? new FileInfo((string)args[0]!).Length : 0L,
            "FileExist" => File.Exists((string)args[0]!),
            _ => null
        }))
        .AddSingleton(Fake<IMultimediaRepository>.Of((_, args) => _stored.Where(((Specification<Multimedia>)args[0]!).ToExpression().Compile())))
        .AddSingleton(Fake<IWebAppsRepository>.Of((method, args) => method.Name == "GetSingleById"
            ? _webApps.FirstOrDefault(webApp => webApp.WebAppId == (Guid)args[0]!)
            : _webApps.Where(((Expression<Func<WebApp, bool>>)args[0]!).Compile())))
        .AddSingleton(Fake<ISystemService>.Of((method, _) => method.Name == "get_Serial" ? "SN-1" : null))
        .AddSingleton(Fake<INetworkService>.Of((method, _) => method.Name == "get_NetworkIp" ? "10.0.0.5" : null))
        .AddSingleton(Fake<ISettingsProviderService>.Of((_, _) => null))
        .BuildServiceProvider().GetRequiredService<T>();

    /// <summary>A media row of stored length 3 with a file of the given length in the media directory.</summary>
    private Guid Stored(int lengthOnDisk, bool downloaded = true)
    {
        // The stored length is 3, so a 3-byte file on disk is complete and a 2-byte one is
        // partial.
        var media = new Multimedia(Guid.NewGuid(), 0, "m", "image", ".png", 3, 0, 0, "", "");
        if (downloaded) media.SetDownloadState(DownloadStates.Downloaded);
        // The file is named by the media's FullName, which is where the availability check looks
        // for it.
        File.WriteAllBytes(Path.Combine(_mediaDirectory, media.FullName), new byte[lengthOnDisk]);
        _stored.Add(media);
        return media.MultimediaId;
    }

    private static MediaResource Resource(Guid id) => new(id, ".png", 3, "image", "m", "", "", 0, 0, false, 0, null);

    private static TemplateRoot Showing(params Guid[] media) => new() { Images = media.Select(id => new Image { MediaId = id.ToString() }).ToList() };

    private string DownloadedWebApp(string entryFile)
    {
        var webApp = new WebApp(Guid.NewGuid(), "v", "h", 1);
        webApp.SetDownloaded(Path.Combine(_mediaDirectory, entryFile));
        _webApps.Add(webApp);
        return webApp.WebAppId.ToString();
    }

    [Fact]
    public void Playlist_controls_resolve_to_media_files_device_values_and_downloaded_web_apps()
    {
        var media = Guid.NewGuid();
        var source = new Playlist("p", "lobby", 1);
        source.SetMultimedia([Resource(media)]);
        var sourceItem = new Item(1, "p", "", 30, 0, null!, true, false, false);
        // The test expects the web app URL to carry only the second set's non-empty pair,
        // ?screen=2.
        sourceItem.UpdateParameters([new() { ["screen"] = "1" }, new() { ["screen"] = "2", ["empty"] = "" }]);
        source.SetItems([sourceItem]);
        var image = new Image { MediaId = media.ToString() };
        // ::serial:: and ::ip:: become the device serial and IP. The unknown ::other:: stays as
        // written.
        var linked = new Image { MediaId = media.ToString(), Url = "http://cdn/?s=::serial::&ip=::ip::&x=::other::" };
        // This media id is not in the playlist's multimedia, so its URL is expected to become
        // empty instead of "old".
        var missing = new Video { MediaId = Guid.NewGuid().ToString(), MediaUrl = "old" };
        // The item lasts 30, so an EndAdvance of 5 is expected to become 30 - 5 = 25.
        var label = new Label { EndAdvance = 5, Value = "::serial::" };
        var app = new WebAppControl { WebAppId = DownloadedWebApp("index.html"), Url = "remote" };
        var destination = new PlaylistDto { Items = [new ItemDto { ItemId = 1, Duration = 30, Controls = new TemplateRoot
            { Images = [image, linked], Videos = [missing], Labels = [label], WebApps = [app] } }] };

        Resolve<IPlaylistMediaUrlResolutionService>().Resolve(source, destination);

        Assert.Equal(Path.Combine(_mediaDirectory, media + ".png"), image.MediaUrl);
        Assert.Equal("http://cdn/?s=SN-1&ip=10.0.0.5&x=::other::", linked.MediaUrl);
        Assert.Equal("", missing.MediaUrl);
        Assert.Equal("SN-1", label.Value);
        Assert.Equal(25, label.EndAdvance);
        // The web app's Url is replaced by the file URI of its downloaded entry file, not kept as
        // "remote".
        Assert.Equal(new Uri(Path.Combine(_mediaDirectory, "index.html")).AbsoluteUri + "?screen=2", app.Url);
    }

    [Fact]
    public void Playlist_items_and_templates_lose_what_is_not_completely_on_disk()
    {
        var complete = Stored(3);
        var partial = Stored(2);
        var pending = Stored(3, downloaded: false);
        // Only the present web app's entry file exists; absent.html is never written.
        File.WriteAllText(Path.Combine(_mediaDirectory, "index.html"), "");
        var present = DownloadedWebApp("index.html");
        var absent = DownloadedWebApp("absent.html");
        var source = new Playlist("p", "lobby", 1);
        source.SetMultimedia(_stored.Select(media => Resource(media.MultimediaId)).ToList());
        var withApp = Showing(complete);
        withApp.WebApps = [new WebAppControl { WebAppId = present }];
        var destination = new PlaylistDto
        {
            Items = [new ItemDto { ItemId = 1, Controls = withApp }, new ItemDto { ItemId = 2, Controls = Showing(partial) },
                new ItemDto { ItemId = 3, Controls = Showing(pending) },
                new ItemDto { ItemId = 4, Controls = new TemplateRoot { WebApps = [new WebAppControl { WebAppId = absent }] } }],
            ParentTemplate = new Template { Controls = Showing(complete, partial) },
            MenuTemplate = new Template { Controls = Showing(complete) }
        };

        Resolve<IPlaylistMediaAvailabilityService>().RemoveUnavailable(source, destination);

        // Items 2 and 3 show partial or pending media and item 4 shows a missing web app, so only
        // item 1 remains. The parent template loses its controls because of the partial media.
        Assert.Equal([1], destination.Items!.Select(item => item.ItemId));
        Assert.Null(destination.ParentTemplate.Controls);
        Assert.NotNull(destination.MenuTemplate.Controls);
    }

    [Fact]
    public void Audio_items_resolve_to_their_file_or_to_an_empty_url()
    {
        var media = Guid.NewGuid();
        var source = new AudioPlaylist(1, 1);
        source.SetMultimedia([Resource(media)]);
        var destination = new AudioPlaylistDto { Name = "a", Version = "1", Items =
            [new AudioItem { AudioId = media, Description = "", MediaUrl = "" }, new AudioItem { AudioId = Guid.NewGuid(), Description = "", MediaUrl = "old" }] };

        Resolve<IAudioPlaylistMediaUrlResolutionService>().Resolve(source, destination);

        // Items keep their order. An id missing from the playlist's multimedia gets an empty URL.
        Assert.Equal([Path.Combine(_mediaDirectory, media + ".png"), ""], destination.Items.Select(item => item.MediaUrl));
    }

    [Fact]
    public void Audio_items_stay_only_when_downloaded_with_their_full_length()
    {
        var complete = Stored(3);
        var destination = new AudioPlaylistDto { Name = "a", Version = "1", Items = new[] { complete, Stored(2), Stored(3, downloaded: false) }
            .Select(id => new AudioItem { AudioId = id, Description = "", MediaUrl = "" }).ToList() };

        // The source has no multimedia, so the kept item depends only on the stored rows and the
        // files on disk.
        Resolve<IAudioPlaylistMediaAvailabilityService>().RemoveUnavailable(new AudioPlaylist(1, 1), destination);

        Assert.Equal([complete], destination.Items.Select(item => item.AudioId));
    }
}
