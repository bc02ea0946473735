/*
 * Settable text-control properties inherited by Label. They cover the text value or reference,
 * delay and end advance, font styling, multiline and price flags, and scrolling settings (Roll,
 * Speed, RotationDirection, Loops). An alignment string and an action string complete the set.
 */
namespace Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls;

public class BaseText : BaseControl
{
    public string Value { get; set; }
    public int Delay { get; set; }
    public int EndAdvance { get; set; }
    public string Reference { get; set; }
    public double FontSize { get; set; }
    public string FontColor { get; set; }
    public string FontFamily { get; set; }
    public string Background { get; set; }
    public bool Bold { get; set; }
    public bool Italic { get; set; }
    public bool Multiline { get; set; }
    public bool IsPrice  {get; set;}
    public bool Roll { get; set; }
    public int Speed { get; set; }
    public string RotationDirection { get; set; }
    public int Loops { get; set; }
    public string TextAlign { get; set; }
    public string Action { get; set; }
}
