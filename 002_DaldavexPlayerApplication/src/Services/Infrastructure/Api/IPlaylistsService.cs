/*
 * Declares lookups of a playlist and of its items, both keyed by a string playlist id.
 */
using Daldavex.Player.Application.DTOs.Api.Playlists;

namespace Daldavex.Player.Application.Services.Infrastructure.Api;

public interface IPlaylistsService
{
    Task<ItemsResponse> GetItems(string playlistId);
    Task<PlaylistResponse> GetPlaylistAsync(string playlistId);
}
