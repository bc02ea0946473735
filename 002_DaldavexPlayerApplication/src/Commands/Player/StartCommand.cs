/*
 * Starts the player's running services in order: registration, then display, then user activity,
 * then logs a start line and tells the notifications service that initialization has completed.
 */
using System.Threading;
using System.Threading.Tasks;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Mediator;

namespace Daldavex.Player.Application.Commands.Player;

public class StartCommand : IRequest;

internal class StartCommandHandler : IRequestHandler<StartCommand>
{
  private readonly ILoggerService _loggerService;
  private readonly INotificationsService _notificationsService;
  private readonly IRegistrationService _registrationService;
  private readonly IDisplayService _displayService;
  private readonly IUserActivityService _userActivityService;

  public StartCommandHandler(ILoggerService loggerService, INotificationsService notificationsService,
    IRegistrationService registrationService, IDisplayService displayService, IUserActivityService userActivityService)
  {
    _loggerService = loggerService;
    _notificationsService = notificationsService;
    _registrationService = registrationService;
    _displayService = displayService;
    _userActivityService = userActivityService;
  }

  /// <summary>
  /// Only registration is awaited; the other two initializers are synchronous. The completion
  /// notice is sent only after all three return, so an exception from any step stops the sequence
  /// before it.
  /// </summary>
  public async ValueTask<Unit> Handle(StartCommand request, CancellationToken cancellationToken)
  {
    // Registration Service.
    await _registrationService.InitializeAsync(cancellationToken);
    
    // Display Service.
    _displayService.Initialize();
    
    // Init UserActivityService
    _userActivityService.Initialize();

    _loggerService.Info("----  Player Started!  ----");
    _notificationsService.NotifyInitializationCompleted();

    return Unit.Value;
  }
}
