/*
 * Converts a domain audio playlist into the application-layer audio playlist type.
 */
using Daldavex.Player.Application.DTOs.AudioPlaylists;

namespace Daldavex.Player.Application.Mapping;

public interface IAudioPlaylistDtoMapper
{
    AudioPlaylist Map(Domain.AggregateModels.AudioPlaylists.AudioPlaylist source);
}
