/*
 * Converts a domain playlist into the application-layer playlist type of the same name.
 */
using Daldavex.Player.Application.DTOs.Playlists;

namespace Daldavex.Player.Application.Mapping;

public interface IPlaylistDtoMapper
{
    Playlist Map(Domain.AggregateModels.Playlists.Playlist source);
}
