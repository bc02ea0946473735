namespace Daldavex.Player.Application.DTOs.Api.Templates.Controls;

/// <summary>
/// Extends the image control with a second media id and media URL for its pressed state.
/// </summary>
public class Button : Image
{
    public string PressedMediaId { get; set; }
    public string PressedMediaUrl { get; set; }
}
