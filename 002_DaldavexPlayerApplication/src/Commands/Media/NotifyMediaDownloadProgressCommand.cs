/*
 * Carries one download progress update through the mediator and forwards it unchanged to the
 * notifications service, which raises its progress event for subscribers.
 */
using Daldavex.Player.Application.DTOs.Content;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;

namespace Daldavex.Player.Application.Commands.Media;

public class NotifyMediaDownloadProgressCommand : IRequest
{
    public NotifyMediaDownloadProgressCommand(DownloadProgressEventArgs downloadProgressEventArgs)
    {
        DownloadProgressEventArgs = downloadProgressEventArgs;
    }

    public DownloadProgressEventArgs DownloadProgressEventArgs { get; }
}

public class NotifyMediaDownloadProgressCommandHandler : IRequestHandler<NotifyMediaDownloadProgressCommand>
{
    private readonly INotificationsService notificationsService;

    public NotifyMediaDownloadProgressCommandHandler(INotificationsService notificationsService)
    {
        this.notificationsService = notificationsService;
    }

    public async ValueTask<Unit> Handle(NotifyMediaDownloadProgressCommand request, CancellationToken cancellationToken)
    {
        // The handler itself is passed as sender, so subscribers see it as the event source. Unit
        // is returned only to satisfy the mediator contract.
        await notificationsService.NotifyDownloadProgressEventAsync(this, request.DownloadProgressEventArgs);

        return Unit.Value;
    }
}
