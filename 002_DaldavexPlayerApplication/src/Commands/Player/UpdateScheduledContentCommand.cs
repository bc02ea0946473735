/*
 * Stores a new scheduled content version in the status aggregate and saves it.
 */
using System.Threading;
using System.Threading.Tasks;
using Daldavex.Player.Domain.AggregateModels.Status;
using Mediator;

namespace Daldavex.Player.Application.Commands.Player;

public class UpdateScheduledContentCommand : IRequest
{
  public UpdateScheduledContentCommand(string scheduledContentVersion)
  {
    ScheduledContentVersion = scheduledContentVersion;
  }

  public string ScheduledContentVersion { get; }
}

public class UpdateScheduledContentCommandHandler : IRequestHandler<UpdateScheduledContentCommand>
{
  private readonly Status _status;
  private readonly IStatusRepository _statusRepository;

  public UpdateScheduledContentCommandHandler(IStatusRepository statusRepository)
  {
    _statusRepository = statusRepository;
    // The status is read once here, so repeated Handle calls on one handler change the same object
    // rather than a freshly loaded one.
    _status = _statusRepository.Load();
  }

  public async ValueTask<Unit> Handle(UpdateScheduledContentCommand request, CancellationToken cancellationToken)
  {
    // The string is handed to the status as given; this handler adds no validation of its own.
    _status.SetScheduledContentVersion(request.ScheduledContentVersion);
    _statusRepository.Update(_status);
    await _statusRepository.SaveChangesAsync(cancellationToken);
    return Unit.Value;
  }
}
