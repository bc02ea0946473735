/*
 * Works from a domain audio playlist and, returning nothing, writes its results into the
 * destination object.
 */
using Daldavex.Player.Application.DTOs.AudioPlaylists;

namespace Daldavex.Player.Application.Services;

public interface IAudioPlaylistMediaUrlResolutionService
{
    void Resolve(Domain.AggregateModels.AudioPlaylists.AudioPlaylist source, AudioPlaylist destination);
}
