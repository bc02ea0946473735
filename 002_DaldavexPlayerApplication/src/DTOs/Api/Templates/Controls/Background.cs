/*
 * Carries a background's id, media id, media URL and color string, each defaulting to empty rather
 * than null.
 */
namespace Daldavex.Player.Application.DTOs.Api.Templates.Controls;

public class Background
{
    public string Id { get; set; } = string.Empty;
    public string MediaId { get; set; } = string.Empty;
    public string MediaUrl { get; set; } = string.Empty;
    public string Color { get; set; } = string.Empty;
}
