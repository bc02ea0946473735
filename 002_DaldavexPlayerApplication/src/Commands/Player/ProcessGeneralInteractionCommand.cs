/*
 * Forwards a general user interaction to the display service only when the HideOnMouseInteraction
 * setting is on; otherwise the interaction is dropped.
 */
using System.Threading;
using System.Threading.Tasks;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Mediator;

namespace Daldavex.Player.Application.Commands.Player;

public class ProcessGeneralInteractionCommand : IRequest;

internal class ProcessGeneralInteractionCommandHandler : IRequestHandler<ProcessGeneralInteractionCommand>
{
  private readonly IDisplayService _displayService;
  private readonly ISettingsProviderService _settingsProviderService;

  public ProcessGeneralInteractionCommandHandler(IDisplayService displayService,
    ISettingsProviderService settingsProviderService)
  {
    _displayService = displayService;
    _settingsProviderService = settingsProviderService;
  }

  public ValueTask<Unit> Handle(ProcessGeneralInteractionCommand request, CancellationToken cancellationToken)
  {
    // The setting is read from the provider on each call rather than cached in the handler, so the
    // handler follows whatever the provider currently holds.
    if (_settingsProviderService.Settings.HideOnMouseInteraction)
    {
      _displayService.InteractionOccurred();
    }
    return new ValueTask<Unit>(Unit.Value);
  }
}
