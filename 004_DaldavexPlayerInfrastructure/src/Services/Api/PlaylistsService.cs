/*
 * Reads from v2/playlists: either a playlist by its id, or that playlist's items from the id's
 * items sub-path.
 */
using Daldavex.Player.Application.DTOs.Api.Playlists;
using Daldavex.Player.Application.Services.Infrastructure.Api;

namespace Daldavex.Player.Infrastructure.Services.Api;

internal class PlaylistsService(IApiRestClient apiRestClient)
    : ApiRestClientService(apiRestClient, BaseUrl), IPlaylistsService
{
    private new const string BaseUrl = "v2/playlists";
    
    public Task<ItemsResponse> GetItems(string playlistId)
    {
        return ExecuteGetAsync<ItemsResponse>($"{playlistId}/items");
    }

    public async Task<PlaylistResponse> GetPlaylistAsync(string playlistId)
    {
        // A null id becomes an empty path, so the request goes to the base URL itself.
        var response = await ExecuteGetAsync<PlaylistResponse>(playlistId ?? "");
        return response;
    }
}
