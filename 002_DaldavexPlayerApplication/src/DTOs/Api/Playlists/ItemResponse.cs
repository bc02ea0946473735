/*
 * Describes one playlist item as sent by the server: duration, order, volume, playback and home
 * flags, visual options such as background, stretch and transition, and an optional template
 * control tree with interactions, tags and parameter maps.
 */
using Daldavex.Player.Application.DTOs.Api.Templates.Controls;

namespace Daldavex.Player.Application.DTOs.Api.Playlists;

public class ItemResponse
{
    public string? BackgroundColor { get; set; }

    public int? CampaignId { get; set; }

    public TemplateRoot? Controls { get; set; }

    public bool Custom { get; set; }

    /// <summary>
    /// Defaults to an empty string yet is nullable, so a null in the payload can still replace the
    /// default.
    /// </summary>
    public string? Description { get; set; } = string.Empty;

    public int Duration { get; set; }

    public bool Home { get; set; }

    public List<InteractionResponse>? Interactions { get; set; }

    public int ItemId { get; set; }

    public int Order { get; set; }

    /// <summary>
    /// Each list entry is its own string map, so different entries can carry different keys.
    /// </summary>
    public List<Dictionary<string, string>>? Parameters { get; set; }

    public bool Play { get; set; }

    public bool PlayByMovement { get; set; }

    /// <summary>
    /// The playlist identifier is a string here, while the audio playlist types use an int.
    /// </summary>
    public string PlaylistId { get; set; } = string.Empty;

    public string? Stretch { get; set; }

    public List<string>? Tags { get; set; }

    public string? Transition { get; set; }

    public int Volume { get; set; }
}
