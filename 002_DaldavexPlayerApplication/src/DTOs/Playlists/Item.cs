using Daldavex.Player.Application.DTOs.Api.Templates.Controls;

namespace Daldavex.Player.Application.DTOs.Playlists;

/// <summary>
/// One entry of a playlist. Controls must be set on creation; CampaignId and Tags are the only
/// members that may be null.
/// </summary>
public class Item
{
    public int ItemId { get; set; }
    public string PlaylistId { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public int Duration { get; set; }
    public int Order { get; set; }
    public string BackgroundColor { get; set; } = string.Empty;
    public string Stretch { get; set; } = string.Empty;
    public int Volume { get; set; }
    public bool Play { get; set; }
    public bool Home { get; set; }
    public int? CampaignId { get; set; }
    public string Transition { get; set; } = string.Empty;
    public bool PlayByMovement { get; set; }
    public bool Custom { get; set; }
    public required TemplateRoot Controls { get; set; }
    public List<string>? Tags { get; set; }
}
