/*
 * A placed video control with media id and URL, stretch, volume, a loop flag, action and
 * background, plus an optional Interaction.
 */
using Daldavex.Player.Application.DTOs.Playlists.Templates;

namespace Daldavex.Player.Application.DTOs.Api.Templates.Controls;

public class Video : BaseControl
{
    /// <summary>
    /// All strings in this class default to empty, so only Interaction can be null.
    /// </summary>
    public string MediaId { get; set; } = string.Empty;
    public string MediaUrl { get; set; } = string.Empty;
    public string Stretch { get; set; } = string.Empty;
    public int Volume { get; set; }
    public bool Loop { get; set; }
    public string Action { get; set; } = string.Empty;
    public string Background { get; set; } = string.Empty;
    public Interaction? Interaction { get; set; }
}
