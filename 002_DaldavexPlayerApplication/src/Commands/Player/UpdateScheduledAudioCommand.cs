/*
 * Stores a new scheduled audio version in the status aggregate and saves it.
 */
using System.Threading;
using System.Threading.Tasks;
using Daldavex.Player.Domain.AggregateModels.Status;
using Mediator;

namespace Daldavex.Player.Application.Commands.Player;

public class UpdateScheduledAudioCommand : IRequest
{
  public UpdateScheduledAudioCommand(string scheduledAudioVersion)
  {
    ScheduledAudioVersion = scheduledAudioVersion;
  }

  public string ScheduledAudioVersion { get; }
}

public class UpdateScheduledAudioCommandHandler : IRequestHandler<UpdateScheduledAudioCommand>
{
  private readonly Status _status;
  private readonly IStatusRepository _statusRepository;

  public UpdateScheduledAudioCommandHandler(IStatusRepository statusRepository)
  {
    _statusRepository = statusRepository;

    // Loaded once per handler instance; each Handle call sets the version on this same status
    // object, marks it for update and saves.
    _status = _statusRepository.Load();
  }

  public async ValueTask<Unit> Handle(UpdateScheduledAudioCommand request, CancellationToken cancellationToken)
  {
    // The value is passed on unchecked, so a null or empty string reaches SetScheduledAudioVersion
    // unchanged.
    _status.SetScheduledAudioVersion(request.ScheduledAudioVersion);
    _statusRepository.Update(_status);
    await _statusRepository.SaveChangesAsync(cancellationToken);
    return Unit.Value;
  }
}
