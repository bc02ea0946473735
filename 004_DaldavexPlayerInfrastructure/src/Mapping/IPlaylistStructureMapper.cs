using PlaylistDto = Daldavex.Player.Application.DTOs.Playlists.Playlist;
using PlaylistModel = Daldavex.Player.Domain.AggregateModels.Playlists.Playlist;

namespace Daldavex.Player.Infrastructure.Mapping
{
    /// <summary>
    /// Methods to convert domain models to Application Dtos
    /// </summary>
    internal interface IPlaylistStructureMapper
    {
        /// <summary>
        /// Both types are named Playlist, so the using aliases tell source and result apart.
        /// </summary>
        PlaylistDto Map(PlaylistModel source);
    }
}
