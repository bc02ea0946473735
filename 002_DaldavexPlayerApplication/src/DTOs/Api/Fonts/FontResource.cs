namespace Daldavex.Player.Application.DTOs.Api.Fonts;

/// <summary>
/// Describes the response obtaining the resource font.
/// </summary>
public class FontResource(string fontName, string filepath)
{
    /// <summary>
    /// Represents the name of the font.
    /// </summary>
    public string FontName { get; set; } = fontName;

    /// <summary>
    /// Represents the local path where the font is stored.
    /// </summary>
    public string Filepath { get; set; } = filepath;
}
