/*
 * Reads a domain playlist and, returning nothing, writes its results into the application-layer
 * destination.
 */
using Daldavex.Player.Domain.AggregateModels.Playlists;

namespace Daldavex.Player.Application.Services;

public interface IPlaylistMediaUrlResolutionService
{
    void Resolve(Playlist source, DTOs.Playlists.Playlist destination);
}
