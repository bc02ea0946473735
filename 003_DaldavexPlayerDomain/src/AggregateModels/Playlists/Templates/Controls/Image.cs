/*
 * Image control; TemplateRoot.UpdateInteractions fills Interaction by matching Id, and GetMediaIds
 * collects MediaId when it is not blank.
 */
namespace Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls;

public class Image : BaseControl
{
    public string Background { get; set; }
    public string MediaId { get; set; }
    public string MediaUrl { get; set; }
    public string Url { get; set; }
    public string Stretch { get; set; }
    public string Action { get; set; }
    public string BoundUrl { get; set; }
    public Interaction Interaction { get; set; }
}
