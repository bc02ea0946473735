using AudioPlaylistDto = Daldavex.Player.Application.DTOs.AudioPlaylists.AudioPlaylist;
using AudioPlaylistModel = Daldavex.Player.Domain.AggregateModels.AudioPlaylists.AudioPlaylist;

namespace Daldavex.Player.Infrastructure.Mapping
{

    /// <summary>
    /// Methods to convert domain models to Application Dtos
    /// </summary>
    internal interface IAudioPlaylistStructureMapper
    {
        /// <summary>
        /// The domain and DTO types share a name, so the aliases above keep them apart.
        /// </summary>
        AudioPlaylistDto Map(AudioPlaylistModel source);
    }
}
