/*
 * Pairs playlist items with the media resources they use; neither list has a default, so a missing
 * one stays null.
 */
namespace Daldavex.Player.Application.DTOs.Api.Playlists;

public class ItemsResponse
{
    public List<ItemResponse> Items { get; set; }

    public List<MediaResourceResponse> Multimedia { get; set; }
}
