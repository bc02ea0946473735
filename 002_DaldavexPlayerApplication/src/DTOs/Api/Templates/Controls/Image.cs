/*
 * A placed image control with media id and URL, a separate Url and BoundUrl, and stretch,
 * background and action strings.
 */
using Daldavex.Player.Application.DTOs.Playlists.Templates;

namespace Daldavex.Player.Application.DTOs.Api.Templates.Controls;

public class Image : BaseControl
{
    public string Background { get; set; } = string.Empty;
    public string MediaId { get; set; } = string.Empty;
    public string MediaUrl { get; set; } = string.Empty;
    public string Url { get; set; } = string.Empty;
    public string Stretch { get; set; } = string.Empty;
    public string Action { get; set; } = string.Empty;
    /// <summary>
    /// Interaction is the only nullable member; every string in this class defaults to empty.
    /// </summary>
    public Interaction? Interaction { get; set; }
    public string BoundUrl { get; set; } = string.Empty;
}
