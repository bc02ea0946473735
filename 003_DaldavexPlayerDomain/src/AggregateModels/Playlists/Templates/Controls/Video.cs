/*
 * Video control with stretch, volume, loop, action and background settings; UpdateInteractions
 * sets Interaction by Id, and GetMediaIds collects MediaId when it is not blank.
 */
namespace Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls;

public class Video : BaseControl
{
    public string MediaId { get; set; }
    public string MediaUrl { get; set; }
    public string Stretch { get; set; }
    public int Volume { get; set; }
    public bool Loop { get; set; }
    public string Action { get; set; }
    public string Background { get; set; }
    public Interaction Interaction { get; set; }
}
