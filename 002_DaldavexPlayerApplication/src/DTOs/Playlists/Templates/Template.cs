using Daldavex.Player.Application.DTOs.Api.Templates.Controls;

namespace Daldavex.Player.Application.DTOs.Playlists.Templates;

/// <summary>
/// A layout; MultimediaId and Controls are null when it has none.
/// </summary>
public class Template
{
    public int TemplateId { get; set; }
    public string Name { get; set; } = string.Empty;
    public int Height { get; set; }
    public int Width { get; set; }
    public bool Custom { get; set; }
    public Guid? MultimediaId { get; set; }
    public TemplateRoot? Controls { get; set; }
}
