/*
 * Builds an interaction request from an incoming message.
 */
using Daldavex.Player.Application.DTOs.Playlists.Templates;
using global::Mediator;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Daldavex.Player.Application.Commands.Player;

public class ExecuteInteractionCommand : IRequest
{
  public ExecuteInteractionCommand(object message)
  {
    // Only a JObject is converted; any other message, including null, leaves Interaction null.
    Interaction = (message as JObject)?.ToObject<Interaction>();
  }

  public Interaction Interaction { get; }
}
