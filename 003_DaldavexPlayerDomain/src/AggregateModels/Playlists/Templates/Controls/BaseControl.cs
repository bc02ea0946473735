/*
 * Position, size and stacking order of a control as integers; all start at zero and nothing checks
 * them.
 */
namespace Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls;

public class BaseControl
{
    public string Id { get; set; }
    public int Left { get; set; }
    public int Top { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }
    public int ZIndex { get; set; }
}
