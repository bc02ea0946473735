/*
 * Converts template layouts received from the API layer into the domain template model, and
 * converts an interaction response into a domain interaction. Riok.Mapperly generates the bodies
 * of all the partial methods at build time. ToTemplateRoot is the entry point for templates: for
 * each control collection on the root, the generator uses the matching private list method, and
 * that list method calls the per-element method. Nested values such as backgrounds, headers and
 * media are converted through their own private methods in the same way. Enums are matched by
 * member name, as set on the class attribute, so their numeric values may differ between the two
 * models. The class keeps no state, so its methods can be called in any order and on any thread.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Daldavex.Player.Application.DTOs.Api;
using Daldavex.Player.Application.DTOs.Api.Playlists;
using Daldavex.Player.Application.Mapping;
using Daldavex.Player.Domain.AggregateModels.Playlists.Templates;
using Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls;
using Riok.Mapperly.Abstractions;

namespace Daldavex.Player.Infrastructure.Mapping;

[Mapper(EnumMappingStrategy = EnumMappingStrategy.ByName)]
internal partial class TemplateApiMapper : ITemplateApiMapper
{
    /// <summary>
    /// Both the source and the target path in each pair take their name from the domain
    /// TemplateRoot, so the API model must keep properties with exactly the same names. Because
    /// nameof is used, renaming a domain property changes both paths at once, and removing one
    /// stops the build. The source and the result are both nullable, so a null DTO gives a null
    /// root instead of an exception. For example, a DTO with two labels and an empty button
    /// collection gives a root with two labels, converted by MapToLabel in source order, and an
    /// empty button list.
    /// </summary>
    [MapProperty([nameof(TemplateRoot.Background)], [nameof(TemplateRoot.Background)])]
    [MapProperty([nameof(TemplateRoot.DataSources)], [nameof(TemplateRoot.DataSources)])]
    [MapProperty([nameof(TemplateRoot.Labels)], [nameof(TemplateRoot.Labels)])]
    [MapProperty([nameof(TemplateRoot.Images)], [nameof(TemplateRoot.Images)])]
    [MapProperty([nameof(TemplateRoot.Buttons)], [nameof(TemplateRoot.Buttons)])]
    [MapProperty([nameof(TemplateRoot.Videos)], [nameof(TemplateRoot.Videos)])]
    [MapProperty([nameof(TemplateRoot.InputSources)], [nameof(TemplateRoot.InputSources)])]
    [MapProperty([nameof(TemplateRoot.MediaSliders)], [nameof(TemplateRoot.MediaSliders)])]
    [MapProperty([nameof(TemplateRoot.YoutubeVideos)], [nameof(TemplateRoot.YoutubeVideos)])]
    [MapProperty([nameof(TemplateRoot.WebViews)], [nameof(TemplateRoot.WebViews)])]
    [MapProperty([nameof(TemplateRoot.WebApps)], [nameof(TemplateRoot.WebApps)])]
    [MapProperty([nameof(TemplateRoot.QueueViewers)], [nameof(TemplateRoot.QueueViewers)])]
    [MapProperty([nameof(TemplateRoot.QueueViewersV2)], [nameof(TemplateRoot.QueueViewersV2)])]
    [MapProperty([nameof(TemplateRoot.ChannelContainers)], [nameof(TemplateRoot.ChannelContainers)])]
    public partial TemplateRoot? ToTemplateRoot(Application.DTOs.Api.Templates.Controls.TemplateRoot? source);

    /// <summary>
    /// This is a separate public entry point that takes the API InteractionResponse. Do not confuse
    /// it with MapToInteraction further down, which takes the playlist-template Interaction DTO.
    /// The two source types are distinct, so the generator treats them as unrelated mappings that
    /// only share a target type.
    /// </summary>
    public partial Interaction ToInteraction(InteractionResponse source);

    /// <summary>
    /// This mapping has no attributes, so properties are paired by name convention alone. Mapperly
    /// uses this method wherever a property of the API Background type must become the domain
    /// Background, for example inside media sliders, queue viewers and channel containers.
    /// </summary>
    private partial Background MapToBackground(Application.DTOs.Api.Templates.Controls.Background source);
    /// <summary>
    /// Fields pair by name only. The result becomes an element of the root's data source list.
    /// </summary>
    private partial DataSource MapToDataSource(Application.DTOs.Api.Templates.Controls.DataSource source);

    /// <summary>
    /// The generated body walks the read-only collection and calls MapToDataSource on each element.
    /// It returns a new List in the same order, so an empty source gives an empty list. The same
    /// pattern holds for every list method in this class.
    /// </summary>
    private partial List<DataSource> MapToListOfDataSource(
        IReadOnlyCollection<Application.DTOs.Api.Templates.Controls.DataSource> source
    );
    /// <summary>
    /// The fully qualified names keep the domain Label apart from the API Label of the same name.
    /// Fields pair by name convention.
    /// </summary>
    private partial Domain.AggregateModels.Playlists.Templates.Controls.Label MapToLabel(Application.DTOs.Api.Templates.Controls.Label source);

    /// <summary>
    /// Each element goes through MapToLabel, and source order is kept in the result.
    /// </summary>
    private partial List<Domain.AggregateModels.Playlists.Templates.Controls.Label> MapToListOfLabel(IReadOnlyCollection<Application.DTOs.Api.Templates.Controls.Label> source);
    /// <summary>
    /// The domain and API Image types share a simple name, so both are fully qualified. Properties
    /// pair by name.
    /// </summary>
    private partial Domain.AggregateModels.Playlists.Templates.Controls.Image MapToImage(Application.DTOs.Api.Templates.Controls.Image source);

    /// <summary>
    /// Each element is converted by MapToImage into a fresh list.
    /// </summary>
    private partial List<Domain.AggregateModels.Playlists.Templates.Controls.Image> MapToListOfImage(IReadOnlyCollection<Application.DTOs.Api.Templates.Controls.Image> source);
    /// <summary>
    /// Properties pair by name. Any enum members are converted by name under the class-level
    /// strategy.
    /// </summary>
    private partial Domain.AggregateModels.Playlists.Templates.Controls.Button MapToButton(Application.DTOs.Api.Templates.Controls.Button source);

    /// <summary>
    /// Each element goes through MapToButton, and the order is kept.
    /// </summary>
    private partial List<Domain.AggregateModels.Playlists.Templates.Controls.Button> MapToListOfButton(IReadOnlyCollection<Application.DTOs.Api.Templates.Controls.Button> source);
    /// <summary>
    /// Properties pair by name convention.
    /// </summary>
    private partial Domain.AggregateModels.Playlists.Templates.Controls.Video MapToVideo(Application.DTOs.Api.Templates.Controls.Video source);

    /// <summary>
    /// Each element is converted by MapToVideo into a new list.
    /// </summary>
    private partial List<Domain.AggregateModels.Playlists.Templates.Controls.Video> MapToListOfVideo(IReadOnlyCollection<Application.DTOs.Api.Templates.Controls.Video> source);
    /// <summary>
    /// Properties pair by name. InputSource is imported from the domain namespace, so the API type
    /// must be written in full.
    /// </summary>
    private partial InputSource MapToInputSource(Application.DTOs.Api.Templates.Controls.InputSource source);

    /// <summary>
    /// Each element goes through MapToInputSource, and source order is preserved.
    /// </summary>
    private partial List<InputSource> MapToListOfInputSource(IReadOnlyCollection<Application.DTOs.Api.Templates.Controls.InputSource> source);
    /// <summary>
    /// The six pairs tie each listed domain property to its API counterpart through nameof, so a
    /// rename on either side fails the build instead of silently dropping the value. The API and
    /// domain types of Media and Background are different types. They are therefore converted with
    /// MapToMedia or MapToListOfMedia and MapToBackground, not assigned by reference. Stretch, if
    /// it is an enum, is matched by member name.
    /// </summary>
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.MediaSlider.Media)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.MediaSlider.Media)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.MediaSlider.Volume)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.MediaSlider.Volume)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.MediaSlider.Background)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.MediaSlider.Background)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.MediaSlider.Url)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.MediaSlider.Url)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.MediaSlider.Stretch)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.MediaSlider.Stretch)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.MediaSlider.Action)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.MediaSlider.Action)])]
    private partial MediaSlider MapToMediaSlider(Application.DTOs.Api.Templates.Controls.MediaSlider source);

    /// <summary>
    /// Each slider is converted by MapToMediaSlider, which in turn converts that slider's own media
    /// and background.
    /// </summary>
    private partial List<MediaSlider> MapToListOfMediaSlider(IReadOnlyCollection<Application.DTOs.Api.Templates.Controls.MediaSlider> source);
    /// <summary>
    /// Url, Volume and Loop are copied across unchanged. nameof ties each pair to both types, so
    /// the build fails if either side renames one of them.
    /// </summary>
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.YoutubeVideo.Url)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.YoutubeVideo.Url)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.YoutubeVideo.Volume)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.YoutubeVideo.Volume)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.YoutubeVideo.Loop)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.YoutubeVideo.Loop)])]
    private partial YoutubeVideo MapToYoutubeVideo(Application.DTOs.Api.Templates.Controls.YoutubeVideo source);

    /// <summary>
    /// Each element goes through MapToYoutubeVideo, in source order.
    /// </summary>
    private partial List<YoutubeVideo> MapToListOfYoutubeVideo(IReadOnlyCollection<Application.DTOs.Api.Templates.Controls.YoutubeVideo> source);
    /// <summary>
    /// Nine pairs cover URL, display, zoom, keyboard, session and script settings. AfterLoadScript
    /// and BoundUrl are copied as given, with no checks, so whatever the API sends reaches the
    /// domain object unchanged.
    /// </summary>
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.WebView.Url)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.WebView.Url)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.WebView.IsTransparent)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.WebView.IsTransparent)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.WebView.ZoomControl)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.WebView.ZoomControl)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.WebView.Zoom)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.WebView.Zoom)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.WebView.DesktopVersion)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.WebView.DesktopVersion)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.WebView.ShowKeyboard)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.WebView.ShowKeyboard)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.WebView.PersistSession)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.WebView.PersistSession)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.WebView.AfterLoadScript)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.WebView.AfterLoadScript)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.WebView.BoundUrl)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.WebView.BoundUrl)])]
    private partial WebView MapToWebView(Application.DTOs.Api.Templates.Controls.WebView source);

    /// <summary>
    /// Each element is converted by MapToWebView, and an empty source gives an empty list.
    /// </summary>
    private partial List<WebView> MapToListOfWebView(IReadOnlyCollection<Application.DTOs.Api.Templates.Controls.WebView> source);
    /// <summary>
    /// The identifiers, Hash, Length and Url are copied value for value. Nothing here compares the
    /// hash or length against any content, so that work belongs to whatever code uses the domain
    /// WebApp.
    /// </summary>
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.WebApp.WebAppId)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.WebApp.WebAppId)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.WebApp.VersionId)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.WebApp.VersionId)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.WebApp.Hash)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.WebApp.Hash)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.WebApp.Length)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.WebApp.Length)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.WebApp.Url)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.WebApp.Url)])]
    private partial WebApp MapToWebApp(Application.DTOs.Api.Templates.Controls.WebApp source);

    /// <summary>
    /// Each element goes through MapToWebApp, and order is kept.
    /// </summary>
    private partial List<WebApp> MapToListOfWebApp(IReadOnlyCollection<Application.DTOs.Api.Templates.Controls.WebApp> source);
    /// <summary>
    /// Twenty-one pairs cover URLs, font and style settings, visibility flags, module and turn
    /// data, column order, display time and theme. Background goes through MapToBackground because
    /// the API and domain types differ. Any enum-typed members here, if present, are matched by
    /// member name. When a display property is added to both models, add a matching pair here so
    /// the generated code stays in step with the attribute list.
    /// </summary>
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewer.Url)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewer.Url)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewer.Url2)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewer.Url2)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewer.FontSize)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewer.FontSize)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewer.FontColor)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewer.FontColor)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewer.FontFamily)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewer.FontFamily)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewer.Background)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewer.Background)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewer.Bold)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewer.Bold)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewer.Italic)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewer.Italic)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewer.TextAlign)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewer.TextAlign)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewer.CallOnFullScreen)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewer.CallOnFullScreen)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewer.UseDaldavexStyles)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewer.UseDaldavexStyles)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewer.SoundMediaId)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewer.SoundMediaId)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewer.ShowHeaders)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewer.ShowHeaders)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewer.ShowModules)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewer.ShowModules)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewer.ShowTurns)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewer.ShowTurns)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewer.ShowServices)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewer.ShowServices)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewer.Modules)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewer.Modules)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewer.Turns)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewer.Turns)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewer.ColumnsOrder)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewer.ColumnsOrder)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewer.DisplayTime)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewer.DisplayTime)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewer.Theme)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewer.Theme)])]
    private partial QueueViewer MapToQueueViewer(Application.DTOs.Api.Templates.Controls.QueueViewer source);

    /// <summary>
    /// Each viewer is converted by MapToQueueViewer into a new list in source order.
    /// </summary>
    private partial List<QueueViewer> MapToListOfQueueViewer(IReadOnlyCollection<Application.DTOs.Api.Templates.Controls.QueueViewer> source);
    /// <summary>
    /// This mapping has twenty-four pairs. It replaces the two URL fields of QueueViewer with
    /// Company, Branch, Screen, Username and Password, and otherwise repeats the same nineteen
    /// display pairs from FontSize to Theme. The credentials are copied unchanged into the domain
    /// object. A display property added to one viewer model usually needs its pair added to both
    /// viewer mappings.
    /// </summary>
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewerV2.Company)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewerV2.Company)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewerV2.Branch)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewerV2.Branch)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewerV2.Screen)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewerV2.Screen)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewerV2.Username)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewerV2.Username)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewerV2.Password)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewerV2.Password)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewerV2.FontSize)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewerV2.FontSize)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewerV2.FontColor)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewerV2.FontColor)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewerV2.FontFamily)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewerV2.FontFamily)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewerV2.Background)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewerV2.Background)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewerV2.Bold)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewerV2.Bold)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewerV2.Italic)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewerV2.Italic)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewerV2.TextAlign)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewerV2.TextAlign)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewerV2.CallOnFullScreen)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewerV2.CallOnFullScreen)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewerV2.UseDaldavexStyles)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewerV2.UseDaldavexStyles)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewerV2.SoundMediaId)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewerV2.SoundMediaId)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewerV2.ShowHeaders)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewerV2.ShowHeaders)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewerV2.ShowModules)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewerV2.ShowModules)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewerV2.ShowTurns)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewerV2.ShowTurns)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewerV2.ShowServices)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewerV2.ShowServices)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewerV2.Modules)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewerV2.Modules)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewerV2.Turns)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewerV2.Turns)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewerV2.ColumnsOrder)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewerV2.ColumnsOrder)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewerV2.DisplayTime)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewerV2.DisplayTime)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.QueueViewerV2.Theme)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.QueueViewerV2.Theme)])]
    private partial QueueViewerV2 MapToQueueViewerV2(Application.DTOs.Api.Templates.Controls.QueueViewerV2 source);

    /// <summary>
    /// Each element goes through MapToQueueViewerV2, and the order is preserved.
    /// </summary>
    private partial List<QueueViewerV2> MapToListOfQueueViewerV2(IReadOnlyCollection<Application.DTOs.Api.Templates.Controls.QueueViewerV2> source);
    /// <summary>
    /// Only Stretch and Background are paired explicitly. Background is converted through
    /// MapToBackground, and Stretch follows the by-name enum rule if it is an enum.
    /// </summary>
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.ChannelContainer.Stretch)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.ChannelContainer.Stretch)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.ChannelContainer.Background)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.ChannelContainer.Background)])]
    private partial ChannelContainer MapToChannelContainer(Application.DTOs.Api.Templates.Controls.ChannelContainer source);

    /// <summary>
    /// Each container is converted by MapToChannelContainer, and an empty source gives an empty
    /// list.
    /// </summary>
    private partial List<ChannelContainer> MapToListOfChannelContainer(IReadOnlyCollection<Application.DTOs.Api.Templates.Controls.ChannelContainer> source);
    /// <summary>
    /// Key and Value are copied unchanged into the domain Header.
    /// </summary>
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.Header.Key)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.Header.Key)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.Header.Value)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.Header.Value)])]
    private partial Header MapToHeader(Application.DTOs.Api.Templates.Controls.Header source);

    /// <summary>
    /// The result is a plain List built in source order. Duplicate keys therefore stay as separate
    /// entries rather than being merged. For example, two headers both keyed "A" give a two-element
    /// list.
    /// </summary>
    private partial List<Header> MapToListOfHeader(IReadOnlyCollection<Application.DTOs.Api.Templates.Controls.Header> source);
    /// <summary>
    /// The source here is the playlist-template Interaction DTO, not the InteractionResponse taken
    /// by ToInteraction. Mapperly can use this method for any property of that source type that
    /// must become a domain Interaction.
    /// </summary>
    private partial Interaction MapToInteraction(Application.DTOs.Playlists.Templates.Interaction source);
    /// <summary>
    /// Nine pairs copy the identifiers, the URLs, the type, the volume, the effect, the start and
    /// duration values, and the stretch mode. Start and Duration are passed through without any
    /// range or unit change, so what the API sends is what the domain Media holds. Type, Effect and
    /// Stretch, if they are enums, are matched by member name.
    /// </summary>
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.Media.MediaId)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.Media.MediaId)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.Media.MediaUrl)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.Media.MediaUrl)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.Media.Url)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.Media.Url)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.Media.Type)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.Media.Type)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.Media.Volume)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.Media.Volume)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.Media.Effect)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.Media.Effect)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.Media.Start)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.Media.Start)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.Media.Duration)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.Media.Duration)])]
    [MapProperty([nameof(Application.DTOs.Api.Templates.Controls.Media.Stretch)], [nameof(Domain.AggregateModels.Playlists.Templates.Controls.Media.Stretch)])]
    private partial Media MapToMedia(Application.DTOs.Api.Templates.Controls.Media source);

    /// <summary>
    /// Each element is converted by MapToMedia into a new list in the same order as the source
    /// collection.
    /// </summary>
    private partial List<Media> MapToListOfMedia(IReadOnlyCollection<Application.DTOs.Api.Templates.Controls.Media> source);
}
