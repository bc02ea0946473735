/*
 * Dispatches an interaction by its action name to the system service, which shows the keyboard,
 * opens a URL or launches an app with Param1 as the argument.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Daldavex.Player.Application.Services.Infrastructure;
using global::Mediator;

namespace Daldavex.Player.Application.Commands.Player;

internal class ExecuteInteractionCommandHandler : IRequestHandler<ExecuteInteractionCommand>
{
  private ISystemService _systemService;

  public ExecuteInteractionCommandHandler(ISystemService systemService)
  {
    _systemService = systemService;
  }

  public ValueTask<Unit> Handle(ExecuteInteractionCommand request, CancellationToken cancellationToken)
  {
    // A missing interaction or a null action does nothing.
    if (request.Interaction?.Action == null)
    {
      return new ValueTask<Unit>(Unit.Value);
    }

    // Names are matched exactly and case-sensitively; an unknown action falls through and is
    // ignored.
    switch (request.Interaction.Action)
    {
      case "showkeyboard":
        _systemService.ShowKeyboard();
        break;
      case "openurl":
        _systemService.OpenUrl(request.Interaction.Param1);
        break;
      case "launchapp":
        _systemService.LaunchApp(request.Interaction.Param1);
        break;
    }

    return new ValueTask<Unit>(Unit.Value);
  }
}
