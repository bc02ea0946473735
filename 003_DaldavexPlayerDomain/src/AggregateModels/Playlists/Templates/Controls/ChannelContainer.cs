/*
 * Template control holding only a stretch mode and a background string.
 */
namespace Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls;

public class ChannelContainer : BaseControl
{
    public string Stretch { get; set; }
    public string Background { get; set; }
}
