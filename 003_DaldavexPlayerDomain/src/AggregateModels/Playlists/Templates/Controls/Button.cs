/*
 * An Image with a pressed media id and URL; GetMediaIds collects both ids.
 */
namespace Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls;

public class Button : Image
{
    public string PressedMediaId { get; set; }
    public string PressedMediaUrl { get; set; }
}
