/*
 * Turns template and interaction data received from the API into domain objects. The API and
 * domain template types share names, so namespaces tell them apart.
 */
using Daldavex.Player.Application.DTOs.Api.Playlists;
using Daldavex.Player.Domain.AggregateModels.Playlists.Templates;
using Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls;

namespace Daldavex.Player.Application.Mapping;

public interface ITemplateApiMapper
{
    TemplateRoot ToTemplateRoot(DTOs.Api.Templates.Controls.TemplateRoot source);
    Interaction ToInteraction(InteractionResponse source);
}
