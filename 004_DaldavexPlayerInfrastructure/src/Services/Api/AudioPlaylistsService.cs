/*
 * Fetches one audio playlist, or its items, by numeric id under "v2/audioPlaylists"; for playlist
 * 42 the item path is "42/items" before it is joined to the base path.
 */
using Daldavex.Player.Application.DTOs.Api.AudioPlaylist;
using Daldavex.Player.Application.Services.Infrastructure.Api;

namespace Daldavex.Player.Infrastructure.Services.Api;

internal class AudioPlaylistsService : ApiRestClientService, IAudioPlaylistsService
{
    public AudioPlaylistsService(IApiRestClient apiRestClient) : base(apiRestClient, "v2/audioPlaylists")
    {
    }

    public async Task<AudioItemsResponse> GetItemsAsync(int playlistId)
    {
        return await ExecuteGetAsync<AudioItemsResponse>($"{playlistId}/items");
    }

    public async Task<AudioPlaylistResponse> GetPlaylistAsync(int playlistId)
    {
        return await ExecuteGetAsync<AudioPlaylistResponse>($"{playlistId}");
    }
}
