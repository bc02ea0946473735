/*
 * Holds the fields shared by text controls, added on top of base placement: the text value, delay
 * and end advance, font and color styling, rolling options, an action and a font URL.
 */
using Newtonsoft.Json;

namespace Daldavex.Player.Application.DTOs.Api.Templates.Controls;

public class BaseText : BaseControl
{
    public string Value { get; set; }
    public int Delay { get; set; }
    public int EndAdvance { get; set; }

    /// <summary>
    /// This property is read from and written to the JSON key Ref, not Reference.
    /// </summary>
    [JsonProperty("Ref")]
    public string Reference { get; set; }
    public double FontSize { get; set; }
    public string FontColor { get; set; }
    public string FontFamily { get; set; }
    public string Background { get; set; }
    public bool Bold { get; set; }
    public bool Italic { get; set; }
    public bool Multiline { get; set; }
    public bool IsPrice { get; set; }
    /// <summary>
    /// Roll, Speed, RotationDirection and Loops are independent plain values, and nothing here
    /// checks them against each other.
    /// </summary>
    public bool Roll { get; set; }
    public int Speed { get; set; }
    public string RotationDirection { get; set; }
    public int Loops { get; set; }
    public string TextAlign { get; set; }
    public string Action { get; set; }
    public string FontUrl { get; set; }
}
