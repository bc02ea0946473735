/*
 * Takes a domain audio playlist as the source and returns nothing, so its work lands in the
 * destination object.
 */
using Daldavex.Player.Application.DTOs.AudioPlaylists;

namespace Daldavex.Player.Application.Services;

public interface IAudioPlaylistMediaAvailabilityService
{
    void RemoveUnavailable(Domain.AggregateModels.AudioPlaylists.AudioPlaylist source, AudioPlaylist destination);
}
