using Daldavex.Player.Application.DTOs.Playlists;
using Daldavex.Player.Application.Mapping;
using Daldavex.Player.Application.Services;

namespace Daldavex.Player.Infrastructure.Mapping;

/// <summary>
/// Mapper de DTO especializado para playlists.
/// </summary>
/// <param name="structureMapper">Mapper estrutural.</param>
/// <param name="mediaUrlResolutionService">Serviço de resolução de URLs de mídia.</param>
/// <param name="mediaAvailabilityService">Serviço de validação de disponibilidade de mídia.</param>
internal sealed class PlaylistDtoMapper(
    IPlaylistStructureMapper structureMapper,
    IPlaylistMediaUrlResolutionService mediaUrlResolutionService,
    IPlaylistMediaAvailabilityService mediaAvailabilityService
) : IPlaylistDtoMapper
{
    /// <summary>
    /// Mapeia playlist para DTO com URLs preenchidas.
    /// </summary>
    /// <param name="source">Aggregate root.</param>
    /// <returns>DTO final.</returns>
    public Playlist Map(Domain.AggregateModels.Playlists.Playlist source)
    {
        var target = structureMapper.Map(source);

        // Null control collections are replaced with empty ones before the services run, so they
        // can enumerate every collection without null checks.
        EnsureControlCollections(target);
        mediaUrlResolutionService.Resolve(source, target);
        mediaAvailabilityService.RemoveUnavailable(source, target);

        return target;
    }

    private static void EnsureControlCollections(Playlist playlist)
    {
        // Items may be null, and the empty fallback avoids an exception in that case.
        foreach (var item in playlist.Items ?? [])
            EnsureControlCollections(item.Controls);

        // Templates are optional, and a null template is skipped by the overload below.
        EnsureControlCollections(playlist.ParentTemplate?.Controls);
        EnsureControlCollections(playlist.MenuTemplate?.Controls);
    }

    private static void EnsureControlCollections(Application.DTOs.Api.Templates.Controls.TemplateRoot? controls)
    {
        if (controls == null)
            return;

        // Only null collections are replaced. Collections that already exist, including ones with
        // content, are kept as they are.
        controls.DataSources ??= [];
        controls.Labels ??= [];
        controls.Images ??= [];
        controls.Buttons ??= [];
        controls.Videos ??= [];
        controls.InputSources ??= [];
        controls.MediaSliders ??= [];
        controls.YoutubeVideos ??= [];
        controls.WebViews ??= [];
        controls.WebApps ??= [];
        controls.QueueViewers ??= [];
        controls.QueueViewersV2 ??= [];
        controls.ChannelContainers ??= [];
    }
}
