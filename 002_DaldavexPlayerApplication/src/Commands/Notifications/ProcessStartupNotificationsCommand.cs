using System.Threading;
using System.Threading.Tasks;
using Daldavex.Player.Application.Services;
using Mediator;

namespace Daldavex.Player.Application.Commands.Notifications;

public class ProcessStartupNotificationsCommand : IRequest;

public class ProcessStartupNotificationsCommandHandler : IRequestHandler<ProcessStartupNotificationsCommand>
{
  private INotificationsService _notificationsService;
  
  public ProcessStartupNotificationsCommandHandler(INotificationsService notificationsService)
  {
    _notificationsService = notificationsService;
  }
  
  /// <summary>
  /// Only sends the startup notifications, and makes no sync call beforehand.
  /// </summary>
  public async ValueTask<Unit> Handle(ProcessStartupNotificationsCommand request, CancellationToken cancellationToken)
  {
    await _notificationsService.NotifyStartupNotificationsAsync();

    return Unit.Value;
  }
}
