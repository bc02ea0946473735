namespace Daldavex.Player.Application.DTOs.Api.Fonts;

/// <summary>
/// Describes the request involded while obtaining a font.
/// </summary>
public class FontRequest(string fontName)
{
    /// <summary>
    /// Represents the font name.
    /// </summary>
    public string FontName { get; set; } = fontName;
}
