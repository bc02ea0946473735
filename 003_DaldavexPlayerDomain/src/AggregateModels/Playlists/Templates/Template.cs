/*
 * Mutable template description: size, a custom flag, an optional media id and a control tree. Name
 * and Controls start null.
 */
namespace Daldavex.Player.Domain.AggregateModels.Playlists.Templates;

public class Template
{
    public int TemplateId { get; set; }
    public string Name { get; set; }
    public int Height { get; set; }
    public int Width { get; set; }
    public bool Custom { get; set; }
    public Guid? MultimediaId { get; set; }
    public Controls.TemplateRoot Controls { get; set; }
}
