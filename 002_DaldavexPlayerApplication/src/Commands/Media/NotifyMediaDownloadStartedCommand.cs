/*
 * Signals through the mediator that downloading has begun. The command carries no data, and its
 * handler only asks the notifications service to announce the start, naming itself as sender.
 */
using Daldavex.Player.Application.Services;

namespace Daldavex.Player.Application.Commands.Media;

public class NotifyMediaDownloadStartedCommand : IRequest
{
    public NotifyMediaDownloadStartedCommand()
    {
    }
}

public class NotifyMediaDownloadStartedCommandHandler : IRequestHandler<NotifyMediaDownloadStartedCommand>
{
    private readonly INotificationsService notificationsService;

    public NotifyMediaDownloadStartedCommandHandler(INotificationsService notificationsService)
    {
        this.notificationsService = notificationsService;
    }

    public async ValueTask<Unit> Handle(NotifyMediaDownloadStartedCommand request, CancellationToken cancellationToken)
    {
        await notificationsService.NotifyDownloadStartedEventAsync(this);

        return Unit.Value;
    }
}
