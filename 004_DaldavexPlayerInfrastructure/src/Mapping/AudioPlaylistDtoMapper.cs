using Daldavex.Player.Application.DTOs.AudioPlaylists;
using Daldavex.Player.Application.Mapping;
using Daldavex.Player.Application.Services;

namespace Daldavex.Player.Infrastructure.Mapping;

/// <summary>
/// Mapper de DTO especializado para playlists de áudio.
/// </summary>
/// <param name="structureMapper">Mapper estrutural.</param>
/// <param name="mediaUrlResolutionService">Serviço de resolução de URLs de mídia.</param>
/// <param name="mediaAvailabilityService">Serviço de validação de disponibilidade de mídia.</param>
internal sealed class AudioPlaylistDtoMapper(
    IAudioPlaylistStructureMapper structureMapper,
    IAudioPlaylistMediaUrlResolutionService mediaUrlResolutionService,
    IAudioPlaylistMediaAvailabilityService mediaAvailabilityService
) : IAudioPlaylistDtoMapper
{
    /// <summary>
    /// Mapeia playlist para DTO com URLs preenchidas.
    /// </summary>
    /// <param name="source">Aggregate root.</param>
    /// <returns>DTO final.</returns>
    public AudioPlaylist Map(Domain.AggregateModels.AudioPlaylists.AudioPlaylist source)
    {
        // The order matters: URLs must be filled in before the availability check, which works on
        // the completed target.
        var target = structureMapper.Map(source);

        mediaUrlResolutionService.Resolve(source, target);
        // RemoveUnavailable changes the target in place, so the returned DTO can hold fewer items
        // than the source.
        mediaAvailabilityService.RemoveUnavailable(source, target);

        return target;
    }
}
