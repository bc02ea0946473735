/*
 * Declares lookups of an audio playlist and of its items, both keyed by an integer playlist id.
 */
using Daldavex.Player.Application.DTOs.Api.AudioPlaylist;

namespace Daldavex.Player.Application.Services.Infrastructure.Api;

public interface IAudioPlaylistsService
{
    Task<AudioItemsResponse> GetItemsAsync(int playlistId);
    Task<AudioPlaylistResponse> GetPlaylistAsync(int playlistId);
}
