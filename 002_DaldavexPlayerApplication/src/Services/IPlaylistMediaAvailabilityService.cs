/*
 * Reads a domain playlist and, returning nothing, applies its result to the application-layer
 * destination.
 */
using Daldavex.Player.Domain.AggregateModels.Playlists;

namespace Daldavex.Player.Application.Services;

public interface IPlaylistMediaAvailabilityService
{
    void RemoveUnavailable(Playlist source, DTOs.Playlists.Playlist destination);
}
