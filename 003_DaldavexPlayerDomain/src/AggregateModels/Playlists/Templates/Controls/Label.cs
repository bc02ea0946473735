/*
 * Text control with a bound value and an Interaction matched by Id.
 */
namespace Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls;

public class Label : BaseText
{
    public string BoundValue { get; set; }
    public Interaction Interaction { get; set; }
}
