using System.Threading;
using System.Threading.Tasks;
using Daldavex.Player.Application.Services;
using Mediator;

namespace Daldavex.Player.Application.Commands.Notifications;

public class ProcessNotificationsCommand : IRequest;

public class ProcessNotificationsCommandHandler : IRequestHandler<ProcessNotificationsCommand>
{
  private INotificationsService _notificationsService;

  public ProcessNotificationsCommandHandler(INotificationsService notificationsService)
  {
    _notificationsService = notificationsService;
  }

  public async ValueTask<Unit> Handle(ProcessNotificationsCommand request, CancellationToken cancellationToken)
  {
    // Notifications are synced before the alerts notification is updated, so the update works from
    // the synced data.
    await _notificationsService.SyncNotificationsAsync();

    // Update alerts notification
    await _notificationsService.UpdateAlertsNotification();

    return Unit.Value;
  }
}
