/*
 * A text control that adds a BoundValue string and an optional Interaction to the shared text
 * fields.
 */
using Daldavex.Player.Application.DTOs.Playlists.Templates;

namespace Daldavex.Player.Application.DTOs.Api.Templates.Controls;

public class Label : BaseText
{
    public string BoundValue { get; set; }
    public Interaction? Interaction { get; set; }
}
