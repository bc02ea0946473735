namespace Daldavex.Player.Application.DTOs.Api.Templates.Controls;

/// <summary>
/// A placed control with stretch and background strings, both defaulting to empty.
/// </summary>
public class ChannelContainer : BaseControl
{
    public string Stretch { get; set; } = string.Empty;
    public string Background { get; set; } = string.Empty;
}
