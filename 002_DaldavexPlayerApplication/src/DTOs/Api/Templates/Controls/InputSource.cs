namespace Daldavex.Player.Application.DTOs.Api.Templates.Controls;


/// <summary>
/// A placed control naming an input source, with stretch and background strings and an integer
/// volume; its strings have no defaults.
/// </summary>
public class InputSource : BaseControl
{
    public string Source { get; set; }
    public string Stretch { get; set; }
    public int Volume { get; set; }
    public string Background { get; set; }
}
