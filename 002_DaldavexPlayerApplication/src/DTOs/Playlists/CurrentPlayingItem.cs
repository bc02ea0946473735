namespace Daldavex.Player.Application.DTOs.Playlists;

/// <summary>
/// The item on screen now, as the web player reported it.
/// </summary>
public record CurrentPlayingItem(string PlaylistId, string PlaylistVersion, int ItemId, int? CampaignId);
